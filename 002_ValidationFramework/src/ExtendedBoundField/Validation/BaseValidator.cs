namespace ValidationFramework.ExtendedBoundField.Validation
{
    /// <summary>
    /// This class is a base for implementing validators
    /// </summary>
    /// <typeparam name="T">The type underlying this validator</typeparam>
    public abstract class BaseValidator<T>
    {
        /// <summary>
        /// Method to determine if the input value is a valid value according to the
        /// rule for this validator
        /// </summary>
        /// <param name="val">The input value we need to check</param>
        /// <returns>True if the value is valid, false otherwise</returns>
        public abstract bool IsValid(T val);
    }
}
