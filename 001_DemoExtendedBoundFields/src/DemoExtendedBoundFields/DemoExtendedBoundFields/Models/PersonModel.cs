/*
 * Adapts a Person into two bound fields, FirstName and LastName, each with a trim sanitizer and,
 * for FirstName, validators. Each field's setter wires its error and value-change events to the
 * base model's handlers and copies the field's value back into the Person when Value changes or
 * the field commits. Commit and RollBack fan out to both fields, and Save commits before checking
 * HasErrors.
 */
using System;

using DemoExtendedBoundFields.TempDataClasses;
using ValidationFramework.ExtendedBoundField;
using ValidationFramework.ExtendedBoundField.Validation;
using ValidationFramework.ExtendedBoundField.Sanitization;

namespace DemoExtendedBoundFields.Models
{
    public class PersonModel : ValidationFramework.Models.EntityModel<Person>
    {
        private ExtendedBoundField<string> _FirstName;
        public ExtendedBoundField<string> FirstName
        {
            get
            {
                return _FirstName;
            }
            // Subscriptions are added to the incoming field instance each time the property is
            // assigned.
            set
            {
                _FirstName = value;
                _FirstName.ErrorChangedHandler += new EventHandler<ValueErrorEventArgs>(Model_ErrorChangedHandler);
                _FirstName.ValueChangedHandler += new EventHandler<ValueChangedEventArgs>(Model_ValueChangedHandler);
                _FirstName.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FirstName_PropertyChanged);
                _FirstName.OnCommitted += new EventHandler(FirstName_OnCommitted);
            }
        }
        void FirstName_OnCommitted(object sender, EventArgs e)
        {
            MyEntity.FirstName = FirstName.Value;
        }
        void FirstName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Value is mirrored into the Person; other property notifications from the field
            // are ignored.
            if (e.PropertyName == "Value")
            {
                MyEntity.FirstName = FirstName.Value;
            }
        }

        private ExtendedBoundField<string> _LastName;
        public ExtendedBoundField<string> LastName
        {
            get
            {
                return _LastName;
            }
            set
            {
                _LastName = value;
                _LastName.ErrorChangedHandler += new EventHandler<ValueErrorEventArgs>(Model_ErrorChangedHandler);
                _LastName.ValueChangedHandler += new EventHandler<ValueChangedEventArgs>(Model_ValueChangedHandler);
                _LastName.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(LastName_PropertyChanged);
                _LastName.OnCommitted += new EventHandler(LastName_OnCommitted);
            }
        }
        void LastName_OnCommitted(object sender, EventArgs e)
        {
            MyEntity.LastName = LastName.Value;
        }
        void LastName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                MyEntity.LastName = LastName.Value;
            }
        }

        public PersonModel(Person p)
        {
            // MyEntity is set before the fields are assigned, because their handlers write back
            // into it.
            MyEntity = p;

            // The field starts from the Person's current value; the third argument is the field's
            // error message text.
            FirstName = new ExtendedBoundField<string>(p.FirstName, "FirstName", "First Name is required and must be no longer than 100 letters");
            TrimStringSanitizer firstNameTrimmer = new TrimStringSanitizer();
            FirstName.AddSanitizer(firstNameTrimmer);

            RequiredStringValidator firstNameRequired = new RequiredStringValidator(true);
            FirstName.AddValidator(firstNameRequired);

            // Caps the first name at 100 characters, so a name of 101 non-space letters fails.
            MaxLengthValidator firstNameMaxLength = new MaxLengthValidator(100);
            FirstName.AddValidator(firstNameMaxLength);

            LastName = new ExtendedBoundField<string>(p.LastName, "LastName", "");
            // LastName reuses the same trimmer instance and gets no validators.
            LastName.AddSanitizer(firstNameTrimmer);
        }
        
        public override void Commit()
        {
            // Commits each field in turn; each field's OnCommitted handler copies its value into
            // the Person.
            FirstName.Commit();
            LastName.Commit();
        }

        public override void RollBack()
        {
            // Any Value change raised while reverting is copied into the Person by the
            // PropertyChanged handlers.
            FirstName.RollBack();
            LastName.RollBack();
        }

        public override void Save()
        {
            Commit();

            if (!HasErrors)
            {

            }
        }
    }
}
