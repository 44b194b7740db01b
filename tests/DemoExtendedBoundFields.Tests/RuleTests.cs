/*
 * Tests single validators and sanitizers through direct IsValid and Sanitize calls, covering null,
 * empty and boundary inputs.
 */
namespace DemoExtendedBoundFields.Tests
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using ValidationFramework.ExtendedBoundField.Sanitization;
    using ValidationFramework.ExtendedBoundField.Validation;
    using Xunit;

    public class RuleTests
    {
        [Fact]
        public void RequiredStringValidatorTrimsOnlyWhenAsked()
        {
            RequiredStringValidator plain = new RequiredStringValidator(false);
            RequiredStringValidator trimmed = new RequiredStringValidator(true);

            // Without trimming, only null and "" fail, so whitespace passes. With trimming,
            // whitespace alone fails, and " a " passes.
            Assert.False(plain.IsValid(null));
            Assert.False(plain.IsValid(""));
            Assert.True(plain.IsValid("  "));
            Assert.False(trimmed.IsValid(null));
            Assert.False(trimmed.IsValid("  "));
            Assert.True(trimmed.IsValid(" a "));
        }

        [Fact]
        public void MaxLengthValidatorAllowsEmptyAndAtLeastOne()
        {
            // Null passes as an empty string would. A limit of 0 acts as 1, accepting "a" and
            // rejecting "ab".
            Assert.True(new MaxLengthValidator(3).IsValid("abc"));
            Assert.False(new MaxLengthValidator(3).IsValid("abcd"));
            Assert.True(new MaxLengthValidator(3).IsValid(null));
            Assert.True(new MaxLengthValidator(0).IsValid("a"));
            Assert.False(new MaxLengthValidator(0).IsValid("ab"));
        }

        [Fact]
        public void RegExValidatorFromStringOrRegex()
        {
            // The whole string must match, so "12a" fails. An empty or null input fails too.
            RegExValidator digits = new RegExValidator("^[0-9]+$");

            Assert.True(digits.IsValid("123"));
            Assert.False(digits.IsValid("12a"));
            Assert.False(digits.IsValid(""));
            Assert.False(digits.IsValid(null));
            Assert.True(new RegExValidator(new Regex("^a", RegexOptions.IgnoreCase)).IsValid("Abc"));
        }

        [Fact]
        public void LongValidators()
        {
            // The default threshold is 0, and the check is strict, so 10 fails against 10. A null
            // list rejects every value.
            Assert.True(new LongGreaterThanValueValidator().IsValid(1));
            Assert.False(new LongGreaterThanValueValidator().IsValid(0));
            Assert.False(new LongGreaterThanValueValidator(10).IsValid(10));
            Assert.True(new LongInListValidator(new List<long> { 1, 2 }).IsValid(2));
            Assert.False(new LongInListValidator(new List<long> { 1, 2 }).IsValid(3));
            Assert.False(new LongInListValidator(null).IsValid(1));
        }

        [Fact]
        public void Sanitizers()
        {
            // MaxLengthSanitizer also treats 0 as 1 and cuts "abc" to "a". Both sanitizers return
            // null for null.
            Assert.Equal("a", new TrimStringSanitizer().Sanitize(" a "));
            Assert.Null(new TrimStringSanitizer().Sanitize(null));
            Assert.Equal("ab", new MaxLengthSanitizer(2).Sanitize("abc"));
            Assert.Equal("a", new MaxLengthSanitizer(0).Sanitize("abc"));
            Assert.Null(new MaxLengthSanitizer(2).Sanitize(null));
        }
    }
}
