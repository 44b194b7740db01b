/*
 * Defines a view-model contract for an editable entity and a generic base that wraps one model and
 * derives save, dirty and error state from it. AttachModel stores the model and subscribes to its
 * PropertyChanged, so any model property change re-raises IsDirty and CanSave for bindings.
 * Subclasses override the virtual hooks to add relationship errors, unsaved-data checks and
 * loading logic; the defaults report nothing. Commit and roll back pass straight through to the
 * model, and closing a view model also collapses it.
 */
using System.Windows;
using System.Windows.Controls;
using ValidationFramework;
using ValidationFramework.Models;

using DemoExtendedBoundFields.TempDataClasses;

namespace DemoExtendedBoundFields.ViewModels
{
    public interface IEntityViewModel
    {
        bool IsOpen { get; set; }
        bool IsSelected { get; set; }

        bool CanSave { get; }
        bool IsDirty { get; }

        bool IsExpanded { get; set; }
        bool HasError { get; }

        int OpenDisplayIndex { get; set; }

        void DeepLoad();
        void Unload();

        void CommitValues();
        void RollBackValues();
    }

    public class EntityViewModel<T> : ObservableObject, IEntityViewModel where T : ModelBase
    {
        private bool _isSelected = false;
        private bool _isOpen = false;
        private bool _isExpanded = false;
        private T _myModel;
        private int _OpenDisplayIndex;

        public T MyModel
        {
            get { return _myModel; }
            set
            {
                _myModel = value;
                OnPropertyChanged("MyModel");
            }
        }
        public int OpenDisplayIndex
        {
            get { return _OpenDisplayIndex; }
            set
            {
                _OpenDisplayIndex = value;
                OnPropertyChanged("OpenDisplayIndex");
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
                // The hook runs after listeners hear of the new value, so overrides see the
                // updated flag.
                ExpandedChangeActions();
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                _isOpen = value;
                OnPropertyChanged("IsOpen");
                // Closing goes through the IsExpanded setter, so ExpandedChangeActions runs as
                // well.
                if (!_isOpen)
                    IsExpanded = false;
            }
        }

        public bool CanSave
        {
            // Example: a changed model with one error gives (true || x) && false, so false; an
            // unchanged model is still saveable when WillLoseUnsavedDataIfClosed returns true.
            get { return (MyModel.HasChanges || WillLoseUnsavedDataIfClosed()) && !MyModel.HasErrors && !RelationshipsHaveErrors(); }
        }

        public bool IsDirty
        {
            get { return MyModel.HasChanges || WillLoseUnsavedDataIfClosed(); }
        }

        public bool HasError
        {
            get { return MyModel.HasErrors || RelationshipsHaveErrors(); }
        }

        protected virtual void ExpandedChangeActions() { }

        public virtual void DeepLoad()
        {

        }

        public virtual void Unload()
        {

        }

        public virtual void CommitValues()
        {
            MyModel.Commit();
        }

        public virtual void RollBackValues()
        {
            MyModel.RollBack();
        }


        /// <summary>
        /// Overrides feed both IsDirty and CanSave.
        /// </summary>
        public virtual bool WillLoseUnsavedDataIfClosed()
        {
            return false;
        }

        public virtual bool RelationshipsHaveErrors()
        {
            return false;
        }

        /// <summary>
        /// Must run before CanSave, IsDirty, HasError, CommitValues or RollBackValues, which all
        /// dereference MyModel.
        /// </summary>
        public void AttachModel(T entityModel)
        {
            MyModel = entityModel;
            MyModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnModelPropertyChanged);
        }

        /// <summary>
        /// Any model property may affect the derived flags, so both are re-announced whichever
        /// property changed.
        /// </summary>
        protected void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("IsDirty");
            OnPropertyChanged("CanSave");
        }
    }
}
