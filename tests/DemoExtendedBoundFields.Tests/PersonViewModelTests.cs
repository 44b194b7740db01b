/*
 * Tests for PersonViewModel over a Person. Editing a field raises IsDirty and CanSave
 * notifications. CanSave is false while an error exists. CommitValues writes trimmed values into
 * both field and Person, and RollBackValues restores the committed ones.
 */
namespace DemoExtendedBoundFields.Tests
{
    using System.Collections.Generic;
    using DemoExtendedBoundFields.TempDataClasses;
    using DemoExtendedBoundFields.ViewModels;
    using Xunit;

    public class PersonViewModelTests
    {
        [Fact]
        public void EditRaisesIsDirtyAndCanSaveCommitTrimsAndRollBackRestores()
        {
            Person p = new Person { FirstName = "bob", LastName = "jones" };
            PersonViewModel vmodel = new PersonViewModel(p);
            List<string> raised = new List<string>();
            vmodel.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            // The padded "  alice " is trimmed to "alice" by CommitValues, in both the field and
            // the Person.
            vmodel.MyModel.FirstName.Value = "  alice ";

            Assert.True(vmodel.IsDirty);
            Assert.True(vmodel.CanSave);
            Assert.Contains("IsDirty", raised);
            Assert.Contains("CanSave", raised);

            vmodel.CommitValues();

            Assert.Equal("alice", p.FirstName);
            Assert.Equal("alice", vmodel.MyModel.FirstName.Value);
            Assert.False(vmodel.IsDirty);

            vmodel.MyModel.LastName.Value = "smith";
            // After RollBackValues, LastName "smith" becomes "jones" again and the view model is
            // no longer dirty.
            vmodel.RollBackValues();

            Assert.Equal("jones", p.LastName);
            Assert.False(vmodel.IsDirty);
        }

        [Fact]
        public void AnErrorBlocksSaveUntilMended()
        {
            PersonViewModel vmodel = new PersonViewModel(new Person { FirstName = "bob", LastName = "jones" });

            // A lone space counts as missing for FirstName, unlike the untrimmed
            // RequiredStringValidator, so the model is dirty but cannot be saved.
            vmodel.MyModel.FirstName.Value = " ";

            Assert.True(vmodel.HasError);
            Assert.True(vmodel.IsDirty);
            Assert.False(vmodel.CanSave);

            vmodel.MyModel.FirstName.Value = "ann";

            Assert.False(vmodel.HasError);
            Assert.True(vmodel.CanSave);
        }
    }
}
