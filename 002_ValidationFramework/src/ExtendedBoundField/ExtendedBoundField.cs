namespace ValidationFramework.ExtendedBoundField
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ValidationFramework.ExtendedBoundField.Cloners;
    using ValidationFramework.ExtendedBoundField.Sanitization;
    using ValidationFramework.ExtendedBoundField.Validation;

    #region ExtendedBoundField Class
    /// <summary>
    /// An object, of primitive type T, that can be bound into a UI and track all
    /// its properties that need to be examined.  We track change of original value,
    /// running every validation rule, and firing off a general "Error" state that can
    /// be used to stop a save action on a bigger model.
    /// 
    /// This class it richly decorated with events and can let a curious UI know when
    /// things have changed, if the software state has this object in an error state and
    /// provides text descriptions of the errors.
    /// </summary>
    /// <typeparam name="T">The type of the parameter you are decorating</typeparam>
    public class ExtendedBoundField<T> : ObservableObject
    {
        #region Event Definitions

        /// <summary>
        /// An event to hook into to be alerted about the state of the error condition in
        /// this thing being enhanced.
        /// </summary>
        public event EventHandler<ValueErrorEventArgs> ErrorChangedHandler;

        /// <summary>
        /// An event to hook into to be alerted about whether this thing has changed since
        /// the last commit
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChangedHandler;

        /// <summary>
        /// An event to have the UI or other programmed control know that a commit just
        /// happened and that they should apply any updates they need.
        /// </summary>
        public event EventHandler OnCommitted;

        /// <summary>
        /// An event that will notify when the validity of this object is checked. Should
        /// be invoked from other objects like a Module ViewModel to verify that the data
        /// is all in order.
        /// </summary>
        public event EventHandler OnValidCheck;

        #endregion

        #region Properties

        /// <summary>
        /// The key to associate with the value being carried by this ExtendedBoundField.
        /// </summary>
        private string Key
        {
            get;
            set;
        }

        /// <summary>
        /// The string message associated with any error this valud field has.
        /// </summary>
        public string Message
        {
            get { return _validationMessage; }
        }

        /// <summary>
        /// Determines whether this value has changed since the last commit/load/rollback.
        /// </summary>
        public bool IsChanged
        {
            // Null-safe comparison. A non-null comparer decides equality through Compare, where 0
            // means unchanged. Without one, Equals is used, which for reference types without an
            // override is reference identity.
            get
            {
                // Two nulls count as unchanged.
                if ((_Value == null) && (_originalValue == null))
                    return false;
                // Exactly one null always counts as changed, before Equals could be called on a
                // null.
                if ((_Value == null) || (_originalValue == null))
                    return true;

                // both are not null, so we can compare them safely
                if (null == _comparer)
                    return (!_Value.Equals(_originalValue));
                else
                    return (0 != _comparer.Compare(_Value, _originalValue));
            }
        }

        /// <summary>
        /// Determines whether the current value passes all the validations
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Every validator must pass. Evaluation stops at the first failure, and an empty
                // validator list is always valid.
                foreach (BaseValidator<T> it in _validators)
                {
                    if (!it.IsValid(_Value))
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// This is the public way to access the information carried by this extended bound value.
        /// 
        /// Some sanitation will happen as the property is set so that the value set to this in-memory property
        /// may be adjusted.
        /// </summary>
        public T Value
        {
            get
            {
                return _Value;
            }

            set
            {
                // Capture the change and validity state before assigning, so the blocks below can
                // detect transitions. Without a cloner, events only fire when a state actually
                // flips.
                bool changedPriorToValue = this.IsChanged;
                bool priorState = this.IsValid;
                // Sanitizers are not run here; they only run in Commit.
                this._Value = value;
                bool nowState = this.IsValid;

                // Changed to original, e.g. original 5, value 7, now set back to 5.
                if (changedPriorToValue && !IsChanged)
                {
                    // so we need to fire the ValueChangedHandler to let the known universe
                    if (null != ValueChangedHandler)
                    {
                        this.ValueChangedHandler(this, new ValueChangedEventArgs(ValueChangedEventArgs.ValueChangeState.Original, this.Key));
                    }

                    OnPropertyChanged("IsChanged");
                }

                if (!changedPriorToValue && IsChanged)
                {
                    // so we need to fire the ValueChangedHandler to let the known universe
                    if (null != ValueChangedHandler)
                    {
                        this.ValueChangedHandler(this, new ValueChangedEventArgs(ValueChangedEventArgs.ValueChangeState.Changed, this.Key));
                    }

                    OnPropertyChanged("IsChanged");
                }

                // Every error event carries this field's single message, whichever validator
                // failed.
                if (priorState && !nowState)
                {
                    // so we need to fire the ErrorChangeHandler for an error
                    if (null != ErrorChangedHandler)
                    {
                        this.ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.InError, this.Key, _validationMessage));
                    }

                    OnPropertyChanged("IsValid");
                }

                if (!priorState && nowState)
                {
                    // so we need to fire the ErrorChangeHandler for a cleared error
                    if (null != ErrorChangedHandler)
                    {
                        this.ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.ClearError, this.Key, _validationMessage));
                    }

                    OnPropertyChanged("IsValid");
                }

                OnPropertyChanged("Value");

                // With a cloner, both events fire on every set in addition to any transition
                // events above. Listeners can therefore receive the same state twice and must
                // tolerate repeats.
                if (null != _cloner)
                {
                    // We always have to fire these value events since we are dealing with references, not values
                    // When dealing in refernces, its impossible to know if there will be a change without a full traverse
                    // of the object to compare it all...
                    if (null != ErrorChangedHandler)
                    {
                        if (IsValid)
                            ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.ClearError, this.Key, _validationMessage));
                        else
                            ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.InError, this.Key, _validationMessage));
                    }
                    if (null != ValueChangedHandler)
                    {
                        if (IsChanged)
                            ValueChangedHandler(this, new ValueChangedEventArgs(ValueChangedEventArgs.ValueChangeState.Changed, this.Key));
                        else
                            ValueChangedHandler(this, new ValueChangedEventArgs(ValueChangedEventArgs.ValueChangeState.Original, this.Key));
                    }

                }

            }
        }

        #endregion

        #region Sanitizers and Validators

        /// <summary>
        /// This is the message to use if CurrentError > 0
        /// </summary>
        private string _validationMessage = "";

        // We carry all the validations we have to do
        // together in a List
        private List<BaseValidator<T>> _validators = new List<BaseValidator<T>>();

        // Here we will carry all the sanitization rules that we run through before we return a value
        private List<BaseSanitizer<T>> _sanitizers = new List<BaseSanitizer<T>>();

        #endregion

        #region Public Methods

        /// <summary>
        /// A mechanism to add more sanitizers into this bound field
        /// </summary>
        /// <param name="san">The sanitizer</param>
        public void AddSanitizer(BaseSanitizer<T> san)
        {
            // Sanitizers run in the order added, each on the previous one's output.
            _sanitizers.Add(san);
        }

        /// <summary>
        /// A mechanism to add more validators into this bound field
        /// </summary>
        /// <param name="val">A single validator to add to this extended bound field</param>
        public void AddValidator(BaseValidator<T> val)
        {
            // IsValid is recomputed on read, so adding a validator can change it without the value
            // changing.
            _validators.Add(val);
            OnPropertyChanged("IsValid");
        }

        /// <summary>
        /// Run this to get this thing to go through its validators and fire off any validation events
        /// as needed.
        /// </summary>
        public void RunValidators()
        {
            // With no ErrorChangedHandler subscribed, nothing fires, not even the IsValid property
            // notification.
            bool actualValidated = this.IsValid;

            if (null != this.ErrorChangedHandler)
            {
                if (actualValidated)
                    this.ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.ClearError, this.Key, _validationMessage));
                else
                    this.ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.InError, this.Key, _validationMessage));

                OnPropertyChanged("IsValid");
            }
        }

        /// <summary>
        /// Will force an event fire that will explicitly state the validation state of this single value
        /// whether it changed or not.
        /// 
        /// If it fires every time, this can cause
        /// performance degredation in your program, but is really only useful when it is foot-shooting
        /// time.
        /// </summary>
        /// <param name="guaranteeEventFires">Set to true to guarantee that an ErrorChanged event is going to fire, even if nothing changed (errors) on this field.</param>
        public void RunValidators(bool guaranteeEventFires)
        {
            // Passing false fires nothing at all; only true raises the current state.
            bool actualValidated = this.IsValid;

            if (guaranteeEventFires)
            {
                if (actualValidated && (null != this.ErrorChangedHandler))
                {
                    this.ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.ClearError, this.Key, this.Message));
                }
                else
                {
                    if (null != this.ErrorChangedHandler)
                    {
                        this.ErrorChangedHandler(this, new ValueErrorEventArgs(ValueErrorEventArgs.ErrorChangeState.InError, this.Key, this.Message));
                    }
                }
            }
        }

        /// <summary>
        /// This function commits the value of the field by taking the _Value and assigning this value
        /// to the _originalValue under the presumption that the field has been validated prior to committing.
        /// 
        /// This function also fires events for the model to be aware of the state of affairs correctly.  This is
        /// useful in a UI f.e. to return it to a non-dirty state.
        /// </summary>
        public void Commit()
        {
            // Sanitizers chain in list order, so order matters. Example: Trim then MaxLength(3) on
            // "  abcd " gives "abcd", then "abc". MaxLength(3) first gives "  a", then "a".
            T t = Value;

            foreach (BaseSanitizer<T> bs in _sanitizers)
            {
                t = bs.Sanitize(t);
            }

            // Assigning through the setter raises change and error events against the old
            // original. Listeners are reset to Original by the event at the end.
            Value = t;

            // Without a cloner, a reference-type original shares the instance with Value. In-place
            // edits then change both, and IsChanged stays false.
            if (null == _cloner)
                _originalValue = Value;
            else
                _originalValue = _cloner.Clone(Value);

            OnPropertyChanged("IsChanged");
            OnPropertyChanged("IsValid");

            if (null != OnCommitted)
            {
                OnCommitted(this, new EventArgs());
            }

            // Sent unconditionally, so listeners drop this key from their changed set even if no
            // transition was seen.
            if (null != ValueChangedHandler)
                ValueChangedHandler(this, new ValueChangedEventArgs(ValueChangedEventArgs.ValueChangeState.Original, this.Key));
        }

        /// <summary>
        /// This function perforimgs a rollback on the _Value member by taking the _originalValue and assigning all of its contents to the _Value field.
        /// 
        /// Numerous events are fired, but it really has an effect when there is an override of the validation function that is supposed to determine
        /// IsValid.  So the IsValid check immediately at the end of this function is usually "true", unless there is something outside of the object
        /// that is making this one "invalid."
        /// </summary>
        public void RollBack()
        {
            // Goes through the setter so transition events fire. Sanitizers are not applied. With
            // a cloner, a fresh copy keeps later edits to Value from reaching the original.
            if (null == _cloner)
                Value = _originalValue;
            else
                Value = _cloner.Clone(_originalValue);

            
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The current value that is contained in this extended value that has been validated
        /// off of the most recent "Commit" of the data.  This one may have changed, but, as they
        /// say in the plot of "2001 - A Space Oddyssey" -- "you're committed, in space... there is no turning back"
        /// </summary>
        private T _originalValue;

        /// <summary>
        /// This is the actual value that will be stored in this object
        /// </summary>
        private T _Value;

        /// <summary>
        /// This is the comparer we use to decide whether the current value differs from the original value.
        /// </summary>
        private Comparer<T> _comparer;

        /// <summary>
        /// This is the cloner we use to make sure that there is enough of a "deep copy" available to check the
        /// original against the new value to check for "IsChanged" being valid -- this is needed where we have to have
        /// container objects.  In this case we need to carry a cloner to produce another one of these and will always then
        /// return that has changed, even if it has really not.
        /// </summary>
        private ClonerBase<T> _cloner;

        #endregion

        #region Constructors

        /// <summary>
        /// Construct an ExtendedBoundField given a value and an initial error condition
        /// </summary>
        /// <param name="val">The value to start with</param>
        /// <param name="key">The key to associate with this field for identification</param>
        /// <param name="msg">The message to display in an error state</param>
        public ExtendedBoundField(T val, string key, string msg)
        {
            // Both fields hold the same instance, so the field starts unchanged. No validation or
            // events run here, so an invalid start value raises nothing until RunValidators or a
            // set.
            this._originalValue = val;
            this._Value = val;
            this.Key = key;
            this._validationMessage = msg;
        }

        /// <summary>
        /// This constructor was made to deal with the basic lack of ability to do IsChanged semantics on a container because the
        /// "Equals" function basically only checks references, which is not really worth being done.
        ///  
        /// By supplying a cloner, we are basically able to use the cloner's operator function to make a new object that will be identical
        /// and then will only ever return "true" if any change condition ever occurs on it.  For instance, this one will be invaluable for working
        /// with a List&lt;T> container and will make it work with IsChanged semtantics in place.
        /// </summary>
        /// <param name="val">The value to start with</param>
        /// <param name="comp">The comparer</param>
        /// <param name="cloner">The deep-deep copier that will allow us to make a valid version of _originalValue that can be compared against</param>
        /// <param name="key">The key to associate with this field for identification</param>
        /// <param name="msg">The message to display in an error state</param>
        public ExtendedBoundField(T val, Comparer<T> comp, ClonerBase<T> cloner, string key, string msg)
        {
            this._Value = val;
            // The cloner must be non-null or this throws. The comparer may be null, in which case
            // IsChanged falls back to Equals.
            this._originalValue = cloner.Clone(val);
            this._cloner = cloner;
            this._comparer = comp;
            this.Key = key;
            this._validationMessage = msg;
        }

        #endregion
    }
    #endregion

    #region ValueChangedEventArgs Class

    /// <summary>
    /// This object is the event args parameter to the EventHandler
    /// for value changed events.  These events will explicitly state
    /// the state of the value (either original or changed) and allow
    /// you to take actions as you see fit to respond to changes in the
    /// underlying extended value.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Identifies which field the event came from; ModelBase tracks changed fields by this key.
        /// </summary>
        public string Key;

        #region States and Properties

        /// <summary>
        /// This enumerated value tells you what the state of the value
        /// is compared to its original value.  This state should move
        /// to "original" state after a commit.
        /// </summary>
        public enum ValueChangeState
        {
            /// <summary>
            /// This state means that the value being carried in this object
            /// is current marked as "Changed" state, which means that a commit
            /// needs to be done, or a rollback, in order to return to the "Original"
            /// state.
            /// </summary>
            Changed,

            /// <summary>
            /// This state means that the value being carried in this object
            /// is currently considered in "original" since something like
            /// a commit or rollback has been performed.
            /// </summary>
            Original
        };

        /// <summary>
        /// The state of the value in question.  It can either be in
        /// "changed" or "original" state, from the last commit operation.
        /// </summary>
        private ValueChangeState _valueChangeState;

        /// <summary>
        /// The state of the value
        /// </summary>
        public ValueChangeState ChangeState
        {
            get { return _valueChangeState; }
            set { _valueChangeState = value; }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Default constructor to help build the event arguments to send to the event
        /// handler.
        /// </summary>
        /// <param name="s">The state of the value</param>
        public ValueChangedEventArgs(ValueChangeState s, string K)
        {
            this.ChangeState = s;
            this.Key = K;
        }

        #endregion
    }
    #endregion

    #region ValueErrorEventArgs Class

    /// <summary>
    /// This event class is the class used when sending events to the UI counterparts
    /// to let them know about the state of the error.  These events are the
    /// "ErrorChangedHandler" and can be used to put a model into error state, or
    /// to let them know an error has been cleared.
    /// </summary>
    public class ValueErrorEventArgs : System.EventArgs
    {
        #region States and Properties

        /// <summary>
        /// This is a state enumeration that is used to let the UI know if we are
        /// in an error state, or if an error has been just cleared.
        /// </summary>
        public enum ErrorChangeState
        {
            /// <summary>
            /// This value means that the underlying ExtendedBoundField value
            /// contained in this event is in an error state.  UI counterparts
            /// can use this to mark their error conditions for the model in
            /// question.
            /// </summary>
            InError,

            /// <summary>
            /// This value means that the specific model in question is no
            /// longer in error state, and any message previously associated
            /// with this error may now be cleared, along with any state
            /// within the model.
            /// </summary>
            ClearError
        };

        /// <summary>
        /// The state of the error
        /// </summary>
        private ErrorChangeState _errChangeState;

        /// <summary>
        /// The state of the error condition in the model
        /// </summary>
        public ErrorChangeState ErrorState
        {
            get { return _errChangeState; }
            set { _errChangeState = value; }
        }

        /// <summary>
        /// The underlying key
        /// </summary>
        string _Key;

        /// <summary>
        /// The key value
        /// </summary>
        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        /// <summary>
        /// The error message associated with the error
        /// </summary>
        string _errorMsg;

        /// <summary>
        /// The error message associated with the error condition
        /// </summary>
        public string Error
        {
            get { return _errorMsg; }
            set { _errorMsg = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor to help build these event arguments.
        /// </summary>
        public ValueErrorEventArgs(ErrorChangeState s, string K, string e)
        {
            this.ErrorState = s;
            this.Key = K;
            this.Error = e;
        }

        #endregion

    }

    #endregion
}
