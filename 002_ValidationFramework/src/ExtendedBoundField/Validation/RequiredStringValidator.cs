namespace ValidationFramework.ExtendedBoundField.Validation
{
    using System;
    using System.Linq;

    /// <summary>
    /// This class is a simple validator to ensure that someone does not keep a sting from being empty (or null)
    /// at some required time.
    /// </summary>
    public class RequiredStringValidator : BaseValidator<string>
    {
        /// <summary>
        /// True if we want to validate after topping off the string with a Trim(), false otherwise
        /// </summary>
        private bool _validateAfterTrim = false;

        /// <summary>
        /// The constructor that sets the attribute _validateAfterTrim.
        /// </summary>
        /// <param name="valAfterTrim">Set to true or false depending on if you wish to trim the string prior to validation</param>
        public RequiredStringValidator(bool valAfterTrim)
        {
            _validateAfterTrim = valAfterTrim;
        }

        /// <summary>
        /// Validator function that performs a simple Required() check on the value as described in class documentation
        /// </summary>
        /// <param name="val">The value to check against this specific rule</param>
        /// <returns>false if the value is null or "", true otherwise</returns>
        public override bool IsValid(string val)
        {
            // With trimming, whitespace-only strings such as "   " fail; without it they pass.
            if (_validateAfterTrim)
            {
                // The null check comes first so Trim is never called on null.
                if (val == null || String.IsNullOrEmpty(val.Trim()))
                    return false;
                return true;
            }
            else
                if (String.IsNullOrEmpty(val))
                    return false;

            return true;
        }
    }
}
