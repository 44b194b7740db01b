namespace ValidationFramework.ExtendedBoundField.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This class is strictly used to determine if a valid is in a list of longs.
    ///  
    /// If the list provided is empty ([] list) then it will always return false, therefore,
    /// best to make sure this guy is properly constructed -)
    /// </summary>
    public class LongInListValidator : BaseValidator<long>
    {
        /// <summary>
        /// The list of values to look at when trying to determine if a particular value
        /// is in this list.
        /// </summary>
        private List<long> acceptedList;

        /// <summary>
        /// The constructor that sets the acceptedList attribute
        /// </summary>
        /// <param name="list">The accepted list of long values that you will use to match against a value to validate.</param>
        public LongInListValidator(List<long> list)
        {
            // The list is held by reference, so later changes to it by the caller affect
            // validation.
            acceptedList = list;
        }

        /// <summary>
        /// The validate function that will determine if the input value is in the acceptedList for validation
        /// or not.
        /// </summary>
        /// <param name="val">The target value to validate against the acceptedList</param>
        /// <returns>True if in the list, false otherwise or a null acceptedList is in play</returns>
        public override bool IsValid(long val)
        {
            // A null list rejects everything, just as an empty list does.
            if (null == acceptedList)
                return false;

            // Linear search over the list.
            return acceptedList.Contains(val);
        }
    }
}
