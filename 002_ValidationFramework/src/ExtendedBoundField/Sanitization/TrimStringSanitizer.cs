namespace ValidationFramework.ExtendedBoundField.Sanitization
{
    using System;

    /// <summary>
    /// Simple string sanitizer that trims a string to make sure there is no extra whitespace
    /// at the front or back of the string.  Really useful for eliminating this problem at the UI editing layer
    /// and a sanitizer useful for a pipeline of string sanitization.
    /// </summary>
    public class TrimStringSanitizer : BaseSanitizer<string>
    {
        /// <summary>
        /// Following the plain old sanitization intercace, this is a simple implementation of sanitize to conform to the framework.</summary>
        /// <param name="val">The value to sanitize</param>
        /// <returns>The output of type T</returns>
        public override string Sanitize(string val)
        {
            // Null and empty are returned as is, so Trim is never called on null.
            if (!string.IsNullOrEmpty(val))
                return val.Trim();
            else
                return val;
        }
    }
}
