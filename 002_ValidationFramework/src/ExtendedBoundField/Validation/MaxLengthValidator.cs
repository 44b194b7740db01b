namespace ValidationFramework.ExtendedBoundField.Validation
{
    using System;

    /// <summary>
    /// This Validator checks to make sure that an input string is not longer than an acceptable length provided
    /// in the constructor, which is never less than 1.
    /// 
    /// An empty string matches this rule since it is not longer than the required value.
    /// </summary>
    public class MaxLengthValidator : BaseValidator<string>
    {
        /// <summary>
        /// The max number of characters we wish to allow in this field
        /// </summary>
        private int _maxLength = 1;

        /// <summary>
        /// The constructor for building one of these validators
        /// </summary>
        /// <param name="maxLength">The maximum length we wish to ensure that the input string does not exceed</param>
        public MaxLengthValidator(int maxLength)
        {
            // Lengths below 1 are raised to 1, matching MaxLengthSanitizer.
            if (maxLength < 1)
                maxLength = 1;

            _maxLength = maxLength;
        }

        /// <summary>
        /// This method checks the input string against the length of the validator rule and returns false when
        /// it is longer than the maximum length.
        /// 
        /// An empty string is considered valid.  The length validator only validates to make
        /// sure the input string is not too long...
        /// </summary>
        /// <param name="val">The string to check</param>
        /// <returns>False if the input is too loong, true otherwise</returns>
        public override bool IsValid(string val)
        {
            // Null and empty always pass; pair with RequiredStringValidator to reject them.
            if (String.IsNullOrEmpty(val))
            {
                return true; // cannot validate things that are empty, it also cannot be processed against longer
            }

            // Inclusive, e.g. max 3 accepts "abc" and rejects "abcd".
            return (val.Length <= _maxLength);
        }
    }
}
