/*
 * Tests for PersonModel, which wraps a Person in FirstName and LastName bound fields. Edits pass
 * straight into the Person, and Save commits them trimmed. Only FirstName carries the required,
 * at-most-100 rule. The model raises its own change and error events under MyModelKey when its
 * overall state flips. The tests also check the subclass hooks that extend HasChanges and
 * HasErrors, and that the bare EntityModel base throws.
 */
namespace DemoExtendedBoundFields.Tests
{
    using System;
    using System.Collections.Generic;
    using DemoExtendedBoundFields.Models;
    using DemoExtendedBoundFields.TempDataClasses;
    using ValidationFramework.ExtendedBoundField;
    using ValidationFramework.Models;
    using Xunit;

    public class PersonModelTests
    {
        /// <summary>
        /// Must match, word for word, the message PersonModel attaches to FirstName, since Errors
        /// is compared as key and message pairs.
        /// </summary>
        private const string FirstNameMessage = "First Name is required and must be no longer than 100 letters";

        private static Person Bob()
        {
            return new Person { FirstName = "bob", LastName = "jones" };
        }

        [Fact]
        public void FirstNameIsRequiredAndAtMostOneHundredLetters()
        {
            PersonModel model = new PersonModel(Bob());

            // Empty fails, 101 letters fail, and exactly 100 pass. Clearing LastName adds no error
            // because it has no such rule.
            model.FirstName.Value = "";
            Assert.Equal(new[] { new KeyValuePair<string, string>("FirstName", FirstNameMessage) }, model.Errors);
            Assert.True(model.HasErrors);

            model.FirstName.Value = new string('a', 101);
            Assert.Single(model.Errors);

            model.FirstName.Value = new string('a', 100);
            Assert.Empty(model.Errors);
            Assert.False(model.HasErrors);

            model.LastName.Value = "";
            Assert.Empty(model.Errors);
        }

        [Fact]
        public void PersonFollowsEveryChangeAndSaveCommitsTrimmed()
        {
            Person p = Bob();
            PersonModel model = new PersonModel(p);

            // The Person gets the raw padded text at once, and trimming happens only at Save.
            // ChangedFields lists the two keys in the order asserted.
            model.FirstName.Value = " ann ";
            model.LastName.Value = " lee ";
            Assert.Equal(" ann ", p.FirstName);
            Assert.Equal(" lee ", p.LastName);
            Assert.Equal(new[] { "FirstName", "LastName" }, model.ChangedFields);

            model.Save();

            Assert.Equal("ann", p.FirstName);
            Assert.Equal("lee", p.LastName);
            Assert.False(model.HasChanges);
        }

        [Fact]
        public void ModelRaisesItsOwnEventsOnFirstAndLast()
        {
            PersonModel model = new PersonModel(Bob());
            List<ValueChangedEventArgs.ValueChangeState> changes = new List<ValueChangedEventArgs.ValueChangeState>();
            List<ValueErrorEventArgs> errors = new List<ValueErrorEventArgs>();
            model.ValueChangedHandler += (s, e) => changes.Add(e.ChangeState);
            model.ErrorChangedHandler += (s, e) => errors.Add(e);
            model.MyModelErrorMessage = "person is wrong";

            // FirstName "" flips the model to Changed and InError. LastName "x" adds nothing
            // because the model is already changed and in error. FirstName "bob" raises
            // ClearError, and LastName "jones" raises Original. The error events carry MyModelKey
            // and MyModelErrorMessage.
            model.FirstName.Value = "";
            model.LastName.Value = "x";
            model.FirstName.Value = "bob";
            model.LastName.Value = "jones";

            Assert.Equal(new[] { ValueChangedEventArgs.ValueChangeState.Changed, ValueChangedEventArgs.ValueChangeState.Original }, changes);
            Assert.Equal(new[] { ValueErrorEventArgs.ErrorChangeState.InError, ValueErrorEventArgs.ErrorChangeState.ClearError }, errors.ConvertAll(e => e.ErrorState));
            Assert.All(errors, e => Assert.Equal(model.MyModelKey, e.Key));
            Assert.Equal("person is wrong", errors[0].Error);
            Assert.False(model.HasChanges);
        }

        [Fact]
        public void AdditionalHooksExtendHasChangesAndHasErrors()
        {
            HookedPersonModel model = new HookedPersonModel(Bob());
            Assert.False(model.HasChanges);
            Assert.False(model.HasErrors);

            // Extra feeds AdditionalHasChangesCheck, which makes HasChanges true, and it makes
            // AdditionalValidationPasses false, which makes HasErrors true, with no field touched.
            model.Extra = true;

            Assert.True(model.HasChanges);
            Assert.True(model.HasErrors);
        }

        [Fact]
        public void BaseModelMethodsMustBeImplemented()
        {
            // Commit, RollBack, Save and FirstRunValidators on the base model throw exactly
            // System.Exception.
            EntityModel<Person> model = new EntityModel<Person> { MyEntity = new Person() };

            Assert.Throws<Exception>(() => model.Commit());
            Assert.Throws<Exception>(() => model.RollBack());
            Assert.Throws<Exception>(() => model.Save());
            Assert.Throws<Exception>(() => model.FirstRunValidators());
        }

        private class HookedPersonModel : PersonModel
        {
            public bool Extra;

            public HookedPersonModel(Person p) : base(p) { }

            public override bool AdditionalHasChangesCheck() { return Extra; }

            public override bool AdditionalValidationPasses() { return !Extra; }
        }
    }
}
