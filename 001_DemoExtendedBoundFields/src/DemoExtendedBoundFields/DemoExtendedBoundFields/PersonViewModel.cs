/*
 * Specializes the generic entity view model for people: the constructor wraps a Person in a
 * PersonModel and attaches it, subscribing the view model to that model's property changes.
 */
using System.Windows;
using System.Windows.Controls;

using ValidationFramework;
using ValidationFramework.Models;
using ValidationFramework.ExtendedBoundField;
using ValidationFramework.ExtendedBoundField.Validation;
using ValidationFramework.ExtendedBoundField.Sanitization;

using DemoExtendedBoundFields.Models;
using DemoExtendedBoundFields.TempDataClasses;

namespace DemoExtendedBoundFields.ViewModels
{
    public class PersonViewModel : EntityViewModel<PersonModel>
    {

        public PersonViewModel(Person p)
        {
            AttachModel(new PersonModel(p));
        }

    }
}
