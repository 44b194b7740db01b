namespace ValidationFramework.ExtendedBoundField.Validation
{
    /// <summary>
    /// Simple class to validate longs and get them to be greater than a certain minimum value.
    /// 
    /// The constructor can have the simple default value or you can construct it with a certain min value
    /// to push out against.
    /// 
    /// </summary>
    public class LongGreaterThanValueValidator : BaseValidator<long>
    {
        /// <summary>
        /// Underlying minimum value to push out for validation.
        /// </summary>
        private long _minVal;

        /// <summary>
        /// Default constructor that puts the minVal check against 0.
        /// </summary>
        public LongGreaterThanValueValidator()
        {
            // Strictly greater than, so with this default 0 is invalid and 1 is valid.
            _minVal = 0;
        }

        /// <summary>
        /// A constructor to build one with a certain minimum value for IsValid to check against.
        /// </summary>
        /// <param name="min">The underlying minimum value to check a long against for "Greater Than" ...</param>
        public LongGreaterThanValueValidator(long min)
        {
            _minVal = min;
        }

        /// <summary>
        /// Validation function that validates an input long against the underlying validation rule
        /// </summary>
        /// <param name="val">The input value we will check against this validator</param>
        /// <returns>True if the value is greater than some minimum value, false otherwise</returns>
        public override bool IsValid(long val)
        {
            // A value equal to the minimum fails, e.g. min 10 rejects 10 and accepts 11.
            if (val > _minVal)
                return true;

            return false;
        }
    }
}
