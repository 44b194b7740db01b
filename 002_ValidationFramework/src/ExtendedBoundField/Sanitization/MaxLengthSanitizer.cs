namespace ValidationFramework.ExtendedBoundField.Sanitization
{
    using System;

    /// <summary>
    /// This class ensures that the size of the string is limited to the correct number of characters for a value
    /// that we are validating against.  It is really useful for keeping a DB table field entry to the maximum width that
    /// the database allows to write in a field...
    /// </summary>
    public class MaxLengthSanitizer : BaseSanitizer<string>
    {
        /// <summary>
        /// The max number of characters you wish to allow in this field
        /// </summary>
        private int _maxLength = 1;

        /// <summary>
        /// The constructor for building one of these sanitizers
        /// </summary>
        /// <param name="maxLength">The maximum length we wish to ensure that the input string does not exceed</param>
        public MaxLengthSanitizer(int maxLength)
        {
            // Lengths below 1 are raised to 1, e.g. 0 or -5 becomes 1.
            if (maxLength < 1)
                maxLength = 1;

            _maxLength = maxLength;
        }

        /// <summary>
        /// Cuts the input string down to the maximum length.
        /// </summary>
        public override string Sanitize(string val)
        {
            // Null and empty strings pass through unchanged.
            if (String.IsNullOrEmpty(val))
                return val;
            // Keeps the leading characters, e.g. max 3 turns "abcdef" into "abc".
            if (val.Length > _maxLength)
                val = val.Substring(0, _maxLength);

            return val;
        }
    }
}
