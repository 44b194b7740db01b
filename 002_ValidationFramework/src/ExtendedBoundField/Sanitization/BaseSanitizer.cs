namespace ValidationFramework.ExtendedBoundField.Sanitization
{
    using System.Linq;

    /// <summary>
    /// This is a base class for making a chain of sanitizers.  As you derive from this
    /// class, you receive a guarantee that you will know how to "sanitize" an object 
    /// of a yet unknown type.  The "Sanitize" function will describe what is happening
    /// as the object is passed in.
    /// 
    /// It will return the sanitized value for the input.
    /// </summary>
    /// <typeparam name="T">the underlying type for this sanitizer</typeparam>
    public abstract class BaseSanitizer<T>
    {
        /// <summary>
        /// Sanitize the input value according to the implemented rule
        /// </summary>
        /// <param name="val">The value to sanitize</param>
        /// <returns>The output of type T</returns>
        public abstract T Sanitize(T val);
    }
}
