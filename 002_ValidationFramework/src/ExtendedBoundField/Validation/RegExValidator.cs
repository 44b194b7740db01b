namespace ValidationFramework.ExtendedBoundField.Validation
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// This Validator allows you to validate a string against a regular expression.  This validator is
    /// useful in many contexts, the most obvious is to validate e-mail, or name addresses, to make them match
    /// a certain pattern, phone numbers, ip addresses, and so forth.  The validator itself is straightforward,
    /// and you may produce this through a regular expression object, or a string for translation as necessary.
    /// </summary>
    public class RegExValidator : BaseValidator<string>
    {
        /// <summary>
        /// The internal regular expression object that carries the regex to evaluate against the target string.
        /// </summary>
        private Regex myReg;

        /// <summary>
        /// This implementation of the Validator checks to see if the input string is valid against the current regular
        /// expression maintained by this class.  Use one of the constructors to supply the regex.
        /// </summary>
        /// <param name="val">The string to match against the regex</param>
        /// <returns>True if it matches the regex</returns>
        public override bool IsValid(string val)
        {
            // Null and empty always fail here, even for a pattern that would match an empty
            // string.
            if (string.IsNullOrEmpty(val))
                return false;
            // Match succeeds on any substring match unless the pattern is anchored, e.g. "\d"
            // accepts "a1b".
            return myReg.Match(val).Success;
        }

        /// <summary>
        /// A constructor designed to receive a ready-built regex instance to use for checking inputs.
        /// </summary>
        /// <param name="r">the regex to use for matching input values to validate against</param>
        public RegExValidator(Regex r)
        {
            this.myReg = r;
        }

        /// <summary>
        /// A constructor to build a regular expression instance out of a string to then use as the carrier of the
        /// matching expression rule.
        /// </summary>
        /// <param name="rStr">The string to use as the matching expression in place of any inputs in this validator</param>
        public RegExValidator(string rStr)
        {
            // An invalid pattern throws ArgumentException here, at construction rather than on
            // validation.
            this.myReg = new Regex(rStr);
        }
    }
}
