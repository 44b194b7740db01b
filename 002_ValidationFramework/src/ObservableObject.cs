namespace ValidationFramework
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using ValidationFramework.ExtendedBoundField.Cloners;
    using ValidationFramework.ExtendedBoundField.Sanitization;
    using ValidationFramework.ExtendedBoundField.Validation;
    using ValidationFramework.ExtendedBoundField.Comparers;

    #region ObservableObject

    /// <summary>
    /// An object that mixes the INotifyPropertyChanged interface into the base class
    /// that implements this interface.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for the custom accessors. It is never locked; it is swapped only by
        /// compare-exchange.
        /// </summary>
        private PropertyChangedEventHandler _propertyChangedHandler;

        /// <summary>
        /// This attribute is true if we want the checks to throw, false otherwise.
        /// </summary>
        public bool ThrowOnInvalidPropertyName
        {
            get;

            set;
        }

        /// <summary>
        /// The event handler that allows fire the PropertyChanged handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler assumedHandler;

                // Delegates are immutable, so Combine builds a new list. The loop retries until no
                // other thread replaced the field between the read and the swap.
                do
                {
                    oldHandler = _propertyChangedHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(
                        oldHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChangedHandler, newHandler, oldHandler);
                } while (assumedHandler != oldHandler);
            }
            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler assumedHandler;

                // Same retry as add. Removing a handler that is not subscribed leaves the list as
                // it is.
                do
                {
                    oldHandler = _propertyChangedHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(
                        oldHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChangedHandler, newHandler, oldHandler);
                } while (assumedHandler != oldHandler);
            }
        }

        /// <summary>
        /// Here we fire the changed event.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // [Conditional("DEBUG")] drops this call entirely from builds without DEBUG.
            this.VerifyPropertyName(propertyName);

            // The local copy keeps a concurrent unsubscribe that nulls the field from landing
            // between the null check and the call.
            PropertyChangedEventHandler hand = _propertyChangedHandler;

            if (hand != null)
            {
                try
                {
                    PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                    // A throwing handler stops the handlers after it and propagates to whoever set
                    // the property.
                    hand(this, args);
                }
                catch (System.Exception)
                {
                    // Just propagate...
                    throw;
                }
            }
        }

        /// <summary>
        /// A debug-only check to ensure that we are always dealing with valid property names.
        /// </summary>
        /// <param name="propertyName">The name of the property</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // The indexer returns null for an unknown public property name and matches
            // case-sensitively.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string stringMsg = "Invalid property name: " + propertyName;

                // When true, this throws instead of Debug.Fail, so a bad name fails the call
                // rather than only alerting the debugger.
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(stringMsg);
                }
                else
                {
                    Debug.Fail(stringMsg);
                }
            }
        }
    }

    #endregion
}
