/*
 * Tests for ExtendedBoundField<T>, which keeps a current Value next to an original and reports
 * when the two differ. It raises ValueChangedHandler and ErrorChangedHandler events that carry the
 * key and error message given at construction. It runs added validators and sanitizers. Commit
 * turns the sanitized value into the new original, and RollBack goes back to it. Each test
 * subscribes lists to the field's events, changes Value or calls methods, and then compares the
 * recorded sequence with the expected states.
 */
namespace DemoExtendedBoundFields.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using ValidationFramework.ExtendedBoundField;
    using ValidationFramework.ExtendedBoundField.Cloners;
    using ValidationFramework.ExtendedBoundField.Comparers;
    using ValidationFramework.ExtendedBoundField.Sanitization;
    using ValidationFramework.ExtendedBoundField.Validation;
    using Xunit;

    public class ExtendedBoundFieldTests
    {
        /// <summary>
        /// The caller's cloner that a collection field needs.
        /// </summary>
        private class IntCollectionCloner : ClonerBase<ObservableCollection<int>>
        {
            public override ObservableCollection<int> Clone(ObservableCollection<int> Src)
            {
                return new ObservableCollection<int>(Src);
            }
        }

        [Fact]
        public void ValueChangesAreReportedWithKey()
        {
            ExtendedBoundField<string> field = new ExtendedBoundField<string>("a", "Name", "bad");
            List<ValueChangedEventArgs> changes = new List<ValueChangedEventArgs>();
            List<string> raised = new List<string>();
            field.ValueChangedHandler += (s, e) => changes.Add(e);
            field.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            // "a" to "b" raises Changed, "b" to "c" raises nothing because the field is still
            // changed, and "c" back to "a" raises Original, so value events mark only a flip of
            // IsChanged.
            field.Value = "b";
            Assert.True(field.IsChanged);
            field.Value = "c";
            field.Value = "a";

            Assert.False(field.IsChanged);
            Assert.Equal(new[] { ValueChangedEventArgs.ValueChangeState.Changed, ValueChangedEventArgs.ValueChangeState.Original }, changes.ConvertAll(e => e.ChangeState));
            Assert.All(changes, e => Assert.Equal("Name", e.Key));
            Assert.Contains("Value", raised);
            Assert.Contains("IsChanged", raised);
        }

        [Fact]
        public void NullIsChangedOnlyAgainstAValue()
        {
            // The third argument is the error message, not a value. Null compared with a null
            // original is unchanged, "x" against null is changed, and after Commit makes "x" the
            // original, null against "x" is changed again.
            ExtendedBoundField<string> field = new ExtendedBoundField<string>(null, "Name", "");
            Assert.False(field.IsChanged);

            field.Value = "x";
            Assert.True(field.IsChanged);

            field.Commit();
            field.Value = null;
            Assert.True(field.IsChanged);
        }

        [Fact]
        public void ValidatorsDriveIsValidAndErrorEvents()
        {
            ExtendedBoundField<string> field = new ExtendedBoundField<string>("ok", "Name", "needed");
            field.AddValidator(new RequiredStringValidator(false));
            List<ValueErrorEventArgs> errors = new List<ValueErrorEventArgs>();
            field.ErrorChangedHandler += (s, e) => errors.Add(e);

            // "" fails the untrimmed required rule and raises InError. Null still fails, so it
            // adds no second event. "x" passes and raises ClearError, and both events carry the
            // construction message "needed".
            field.Value = "";
            Assert.False(field.IsValid);
            field.Value = null;
            field.Value = "x";

            Assert.True(field.IsValid);
            Assert.Equal(new[] { ValueErrorEventArgs.ErrorChangeState.InError, ValueErrorEventArgs.ErrorChangeState.ClearError }, errors.ConvertAll(e => e.ErrorState));
            Assert.All(errors, e => Assert.Equal("Name", e.Key));
            Assert.All(errors, e => Assert.Equal("needed", e.Error));
        }

        [Fact]
        public void RunValidatorsReportsTheCurrentState()
        {
            ExtendedBoundField<string> field = new ExtendedBoundField<string>("", "Name", "needed");
            field.AddValidator(new RequiredStringValidator(false));
            List<ValueErrorEventArgs.ErrorChangeState> states = new List<ValueErrorEventArgs.ErrorChangeState>();
            field.ErrorChangedHandler += (s, e) => states.Add(e.ErrorState);

            // The expected list has two InError states, which come from validation of "" before
            // the assignment, then three ClearError states, which come after "x" is assigned.
            field.RunValidators();
            field.RunValidators(true);
            field.RunValidators(false);
            field.Value = "x";
            field.RunValidators();
            field.RunValidators(true);

            Assert.Equal(new[] { ValueErrorEventArgs.ErrorChangeState.InError, ValueErrorEventArgs.ErrorChangeState.InError, ValueErrorEventArgs.ErrorChangeState.ClearError, ValueErrorEventArgs.ErrorChangeState.ClearError, ValueErrorEventArgs.ErrorChangeState.ClearError }, states);
        }

        [Fact]
        public void CommitSanitizesAndKeepsANewOriginalAndRollBackReturnsToIt()
        {
            ExtendedBoundField<string> field = new ExtendedBoundField<string>("a", "Name", "");
            // Sanitizers run in the order added: " xyz " is trimmed to "xyz" and then cut to "xy".
            // In the reverse order it would become " x" and then "x", so the "xy" assertion
            // depends on this order.
            field.AddSanitizer(new TrimStringSanitizer());
            field.AddSanitizer(new MaxLengthSanitizer(2));
            bool committed = false;
            List<ValueChangedEventArgs.ValueChangeState> changes = new List<ValueChangedEventArgs.ValueChangeState>();
            field.OnCommitted += (s, e) => committed = true;
            field.ValueChangedHandler += (s, e) => changes.Add(e.ChangeState);

            // Value stays unsanitized until Commit, which sanitizes it, stores it as the original
            // and raises a final Original change.
            field.Value = " xyz ";
            field.Commit();

            Assert.Equal("xy", field.Value);
            Assert.False(field.IsChanged);
            Assert.True(committed);
            Assert.Equal(ValueChangedEventArgs.ValueChangeState.Original, changes[changes.Count - 1]);

            field.Value = "q";
            field.RollBack();

            Assert.Equal("xy", field.Value);
            Assert.False(field.IsChanged);
        }

        [Fact]
        public void CollectionFieldComparesContentAndFiresOnEverySet()
        {
            ObservableCollection<int> items = new ObservableCollection<int> { 1, 2, 3 };
            // This overload takes a comparer and a cloner. The field holds the caller's collection
            // as Value but compares it against a cloned original, so adding 4 to items makes
            // IsChanged true.
            ExtendedBoundField<ObservableCollection<int>> field = new ExtendedBoundField<ObservableCollection<int>>(items, new ObservableCollectionComparer<int>(), new IntCollectionCloner(), "Items", "");
            List<ValueChangedEventArgs.ValueChangeState> changes = new List<ValueChangedEventArgs.ValueChangeState>();
            int errorEvents = 0;
            field.ValueChangedHandler += (s, e) => changes.Add(e.ChangeState);
            field.ErrorChangedHandler += (s, e) => errorEvents++;

            items.Add(4);
            Assert.True(field.IsChanged);

            // The order-insensitive comparer finds {3,2,1} equal to the original {1,2,3}. Setting
            // Value again, even to itself, still raises events, so the change list holds only
            // Original states and two error events are counted with no validator attached.
            field.Value = new ObservableCollection<int> { 3, 2, 1 };
            Assert.False(field.IsChanged);
            field.Value = field.Value;

            Assert.Equal(new[] { ValueChangedEventArgs.ValueChangeState.Original, ValueChangedEventArgs.ValueChangeState.Original, ValueChangedEventArgs.ValueChangeState.Original }, changes);
            Assert.Equal(2, errorEvents);

            field.Value.Add(5);
            // RollBack restores a fresh clone of {1,2,3} rather than the caller's collection,
            // which now holds 1, 2, 3, 4.
            field.RollBack();

            Assert.Equal(new[] { 1, 2, 3 }, field.Value);
            Assert.NotSame(items, field.Value);
        }

        [Fact]
        public void ObservableCollectionComparerMatchesContent()
        {
            ObservableCollectionComparer<string> plain = new ObservableCollectionComparer<string>();
            ObservableCollectionComparer<string> caseless = new ObservableCollectionComparer<string>(Comparer<string>.Create((a, b) => string.Compare(a, b, StringComparison.OrdinalIgnoreCase)));
            ObservableCollection<string> ab = new ObservableCollection<string> { "a", "b" };

            // Equal element multisets in any order compare as 0. A count mismatch, "B" against "b"
            // under the default comparer, or duplicate "a" entries against distinct ones each give
            // -1. The caseless comparer passed in makes {"B","A"} match.
            Assert.Equal(0, plain.Compare(ab, new ObservableCollection<string> { "b", "a" }));
            Assert.Equal(-1, plain.Compare(ab, new ObservableCollection<string> { "a" }));
            Assert.Equal(-1, plain.Compare(ab, new ObservableCollection<string> { "a", "B" }));
            Assert.Equal(-1, plain.Compare(new ObservableCollection<string> { "a", "a" }, ab));
            Assert.Equal(0, caseless.Compare(ab, new ObservableCollection<string> { "B", "A" }));
        }

        [Fact]
        public void PropertyChangedCanBeSubscribedAndUnsubscribed()
        {
            ExtendedBoundField<string> field = new ExtendedBoundField<string>("a", "Name", "");
            List<string> raised = new List<string>();
            PropertyChangedEventHandler handler = (s, e) => raised.Add(e.PropertyName);

            // After the handler is removed, setting "c" adds nothing, so raised keeps the count
            // seen after "b".
            field.PropertyChanged += handler;
            field.Value = "b";
            int seen = raised.Count;
            field.PropertyChanged -= handler;
            field.Value = "c";

            // IsChanged is raised even with no ValueChangedHandler subscribed
            Assert.Contains("IsChanged", raised);
            Assert.Equal(seen, raised.Count);
        }

        [Fact]
        public void UnknownPropertyNameThrowsWhenAsked()
        {
            ExtendedBoundField<string> field = new ExtendedBoundField<string>("a", "Name", "");
            // With this flag set, VerifyPropertyName accepts a real property name and throws
            // exactly System.Exception for an unknown name.
            field.ThrowOnInvalidPropertyName = true;

            field.VerifyPropertyName("Value");
            Assert.Throws<Exception>(() => field.VerifyPropertyName("Nope"));
        }
    }
}
