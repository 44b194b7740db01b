namespace ValidationFramework.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using ValidationFramework.ExtendedBoundField;

    /// <summary>
    /// This is a model to use as a base class for the Data Models exposed to the UI
    /// for tying in using MVVM semantics that notify the underlying UI objects about
    /// error conditions, changed conditions, and so forth.
    /// 
    /// This class is responsible for tracking whether or not the ExtendedBoundField
    /// values in the class have changed or are in error state and notifying the
    /// ViewModel accordingly so that the UI and Model may interact together.
    /// </summary>
    public class ModelBase : ObservableObject
    {
        #region Basic Members

        /// <summary>
        /// This is the observable list of errors that are on a given model
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _Errors = new ObservableCollection<KeyValuePair<string, string>>();

        /// <summary>
        /// This is the observable list of changed items that we have at the moment
        /// </summary>
        private ObservableCollection<string> _ChangedFields = new ObservableCollection<string>();

        /// <summary>
        /// This is the error message to throw with an instance of this class.
        /// </summary>
        private string _myModelError;

        /// <summary>
        /// Whether or not we have gone deep into the object to fully load everything
        /// </summary>
        private bool _IsDeepLoaded = false;

        /// <summary>
        /// A key to identify this model to the user.
        /// </summary>
        string _myModelKey = Guid.NewGuid().ToString();

        /// <summary>
        /// A key to identify this model for tracking purposes.
        /// </summary>
        public string MyModelKey
        {
            // Defaults to a new GUID per instance, so each model gets a distinct key unless one is
            // assigned. It is the Key sent in model-level events.
            get { return _myModelKey; }
            set { _myModelKey = value; }
        }

        /// <summary>
        /// A mechanism to assign a message to display when this model has at least one error
        /// </summary>
        public string MyModelErrorMessage
        {
            get { return _myModelError; }
            set { _myModelError = value; }
        }

        /// <summary>
        /// This is the observable set of errors where the key is the key of the value that is bad...and
        /// the value is the text message we use to display error conditions.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> Errors
        {
            get
            {
                return _Errors;
            }

            set
            {
                // Replacing the collection raises the property notification, but the HasErrors
                // notification is raised only by the handler below.
                _Errors = value;
                OnPropertyChanged("Errors");
            }
        }

        /// <summary>
        /// This is the observable list of fields that have changed for this model
        /// </summary>
        public ObservableCollection<string> ChangedFields
        {
            get
            {
                return _ChangedFields;
            }

            set
            {
                _ChangedFields = value;
                OnPropertyChanged("ChangedFields");
            }
        }

        /// <summary>
        /// This is the change state of the entire model -- this property is not so
        /// reliable, since it may return that there are "No changes" if someone
        /// changes one or more bound properties back to the original value (after a commit()
        /// this issue goes away -- for now, this is the best way to track.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // Counts keys currently reported changed. A field set back to its original value
                // sends Original, which removes its key.
                return ((ChangedFields.Count > 0) || AdditionalHasChangesCheck());
            }

        }

        /// <summary>
        /// This is the error state of the entire model -- this is a reliable value about error state
        /// and is recomputed anytime the Errors connection changes.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // Note the inversion: a false return from AdditionalValidationPasses means an
                // error.
                return ((Errors.Count > 0) || !AdditionalValidationPasses());
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// This is one of the two events we are to generate with this class -- more UI (ViewModel) options are available by adapting
        /// a class into the framework because it will have more serious interaction with the UI, so let it react then.
        /// </summary>
        public event EventHandler<ValueErrorEventArgs> ErrorChangedHandler;

        /// <summary>
        /// This is adding a change handler to let the UI tie into whenever a value changes their underlying value...
        /// another hook susceptable to deduction at the UI layer whether it is actually changed from the original bound value or not.  This
        /// one will only be fired when the model moves between having no changed fields and having some.
        /// 
        /// Can be used to determine dirty state ...
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChangedHandler;

        /// <summary>
        /// Here is where we can respond to events coming from the ExtendedBoundField objects to get this
        /// model to show its error state, and possibly display a message letting the user know when something
        /// bad is going on and its state is sad.
        /// </summary>
        /// <param name="sender">The object sending the error event to us</param>
        /// <param name="e">The event arguments that can detect whether this model is now in error or not as related to the single event that just happened</param>
        protected void Model_ErrorChangedHandler(object sender, ValueErrorEventArgs e)
        {
            // At most one Errors entry is kept per field key.
            Boolean isErrorStored = false;

            // Look through all the errors in this model and find any stored for this key
            foreach (KeyValuePair<string, string> s in this.Errors)
            {
                if (s.Key == e.Key)
                {
                    isErrorStored = true;
                    break;
                }
            }

            // Adding or removing the error depending on the error condition reported by the associated fields
            // in this model
            switch (e.ErrorState)
            {
                case ValueErrorEventArgs.ErrorChangeState.InError:

                    // The first message seen for a key is kept; later InError events for that key
                    // do not update it.
                    if (!isErrorStored)
                    {
                        Errors.Add(new KeyValuePair<string,string>(e.Key, e.Error));
                    }

                    // Alert anyone listening on this model of the error situation
                    if (null != ErrorChangedHandler)
                    {
                        // Raised on every InError event, even when the key was already stored, so
                        // model listeners may receive repeats.
                        ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.InError, this.MyModelKey, this.MyModelErrorMessage));
                    }

                    break;

                case ValueErrorEventArgs.ErrorChangeState.ClearError:

                    if (isErrorStored)
                    {
                        // KeyValuePair equality compares both key and message, so this removes
                        // only an entry whose stored message equals e.Error.
                        Errors.Remove(new KeyValuePair<string, string>(e.Key, e.Error));

                        // Alert anyone listening on this model of the error situation, only do this if no errors remain
                        if (Errors.Count == 0 && null != ErrorChangedHandler)
                        {
                            ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.ClearError, this.MyModelKey, this.MyModelErrorMessage));
                        }
                    }

                    break;
            }


            // Alert about error situation
            OnPropertyChanged("HasErrors");            
        }

        /// <summary>
        /// Here is where we can respond to events coming from the ExtendedBoundField objects to get this
        /// model to show its change state, and "IsChanged" acheive some smarts.  We can also eport this to the caller
        /// in case they care about this state and need to enable "Save" buttons...
        /// </summary>
        /// <param name="sender">The object sending the value changed event to us</param>
        /// <param name="e">The event arguments that can detect which one has changed back to the original state, or which one has changed from the original state</param>
        protected void Model_ValueChangedHandler(object sender, ValueChangedEventArgs e)
        {

            switch (e.ChangeState)
            {
                case ValueChangedEventArgs.ValueChangeState.Changed:

                    if (!ChangedFields.Contains(e.Key))
                    {
                        // Alert about changed situation.
                        if (0 == ChangedFields.Count && null != ValueChangedHandler)
                        {
                            ValueChangedHandler(this, new ValueChangedEventArgs(ValueChangedEventArgs.ValueChangeState.Changed, this.MyModelKey));
                        }

                        // Duplicate keys are skipped by the Contains check above, so each key
                        // appears once.
                        _ChangedFields.Add(e.Key);
                    }
                    break;

                case ValueChangedEventArgs.ValueChangeState.Original:

                    // Remove this object from the 'ChangedFields'
                    if (_ChangedFields.Contains(e.Key))
                    {
                        _ChangedFields.Remove(e.Key);

                        // if we move to 0 changes, notify caller
                        if (0 == ChangedFields.Count && null != ValueChangedHandler)
                        {
                            ValueChangedHandler(this, new ValueChangedEventArgs(ValueChangedEventArgs.ValueChangeState.Original, this.MyModelKey));
                        }
                    }

                    break;
            }

            // This will always fire regardless of the change state
            OnPropertyChanged("HasChanges");
        }

        #endregion

        #region Additional Semantics

        /// <summary>
        /// This method allows us to interrogate the model for certain conditions that we wish
        /// to extend into the HasChange model... to describe this further.
        /// 
        /// The HasChanges method uses the Changes that are exposed to it from the bound parts
        /// of the model to know how to report on the parts being bound to the THIS model level.
        /// 
        /// You can decorate HasChanges to make HasChange return true when you implement this function
        /// as an override and return a situation that makes you have true for changes.  The framework
        /// will then, based on that, always return true if you return "true"...
        /// </summary>
        /// <returns>true if you wish to make it so, false if nothing is going on</returns>
        public virtual bool AdditionalHasChangesCheck()
        {
            return false;
        }

        /// <summary>
        /// This method allows us to interrogate the model for certain conditions that we wish
        /// to extend into the HasErrors model... to describe this further.
        /// 
        /// The HasErrors method uses the Errors that are exposed to it from the bound parts
        /// of the model to know how to report on the parts being bound to the THIS model level.
        /// 
        /// You can make HasErrors return true by returning false in this method.
        /// </summary>
        /// <returns>true if the additional validation passes, false otherwise</returns>
        public virtual bool AdditionalValidationPasses()
        {
            return true;
        }

        #endregion

        #region ICommitByRef Methods

        /// <summary>
        /// Classes that want to have a mechanism to know how to commit themselves should override this
        /// and implement this according to the steps necessary to make that happen.
        /// 
        /// This guy is supposed to make it so that the "HasChanges" is false, or
        /// that "Save" would not actually change anything on the underlying repository
        /// </summary>
        public virtual void Commit()
        {
            // Derived models must override without calling the base; the base always throws.
            throw new Exception("Commit must be implemented by the inheriting class.  Do not call base.Commit");
        }

        /// <summary>
        /// Handle a situation where this Extended value is rolled back to its original
        /// value.  If implemented by the child clas, these definitions could take the object
        /// on reference back to its original state, if those elements are carried by the
        /// parent objects...
        /// </summary>
        public virtual void RollBack()
        {
            throw new Exception("RollBack must be implemented by the inheriting class.  Do not call base.RollBack");
        }

        /// <summary>
        /// Setup this to support saving the data to a model
        /// </summary>
        public virtual void Save()
        {
            throw new Exception("Save must be implemented by the inheriting class.  Do not call base.Save");
        }

        /// <summary>
        /// Clone this object to return another one 
        /// </summary>
        /// <returns>A cloned Copy</returns>
        public virtual ModelBase Clone()
        {
            // Always throws unless overridden.
            throw new Exception("Clone must be implemented by child class");
        }
        #endregion

        #region ValidatorLaunch Methods

        /// <summary>
        /// this function will trigger validators for a model on creation
        /// </summary>
        public virtual void FirstRunValidators()
        {
            // Always throws unless overridden.
            throw new Exception("Must implement at the specific model level");
        }
        #endregion

        #region Deep Loading

        /// <summary>
        /// Here is where we can push the button to "load" all of the data by going off to the data store
        /// 
        /// The implementation should do any work that is necessary to completely load the entire model
        /// because some things may be left up to lazy load semantics.  
        /// 
        /// This isn't implemented at the ModelBase level.
        /// </summary>
        public virtual void DeepLoad()
        {
        }

        /// <summary>
        /// This version of the method to unload the model from memory will really just call unload on the
        /// base and say "ok".  The idea is that this guy will go off and call unload on all the datatypes
        /// to make sure they are released from memory, since we cannot do that in the Dataservice.
        /// </summary>
        public virtual void Unload()
        {
            // Only resets the flag; DeepLoad in this class never sets it.
            _IsDeepLoaded = false;
        }

        #endregion
    }
}
