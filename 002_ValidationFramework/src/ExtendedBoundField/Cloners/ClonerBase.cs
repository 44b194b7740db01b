namespace ValidationFramework.ExtendedBoundField.Cloners
{
    using System.Linq;

    /// <summary>
    /// This is an abstract base class for the class of objects that know how to deep-deep copy
    /// objects so we can have copies of clones kicking around and not have any copy be 
    /// orphaned by the operation.
    /// 
    /// It would be nice to note that "Clone" should not really be done thoughtlessly, i.e., classes
    /// using this property must be very careful to not design some of these things to be needlessly
    /// used.  They are not terribly performant...
    /// </summary>
    /// <typeparam name="T">The type of primitive in question</typeparam>
    public abstract class ClonerBase<T>
    {
        /// <summary>
        /// This is the method in charge of doing the actual copy
        /// </summary>
        /// <param name="Src">The source object to copy from</param>
        /// <returns>A copy of the input as type T</returns>
        public abstract T Clone(T Src);
    }
}
