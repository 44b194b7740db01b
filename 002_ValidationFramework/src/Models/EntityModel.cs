namespace ValidationFramework.Models
{
    using System.Linq;
    using ValidationFramework.ExtendedBoundField;

    /// <summary>
    /// One of these data model types is just a model hat is based on a required type T
    /// and as long as the object contained in T can be tracked, we find ourselves somewhere.
    /// 
    /// For the Business Core (BC) of this project, it is necessary to have these objects
    /// come out from the LINQ to SQL data mapping, and it will be very useful for them to be
    /// converted back into a Model by the end of pipelines when they work.
    /// </summary>
    /// <typeparam name="T">The type of information this entity carries</typeparam>
    public class EntityModel<T> : ModelBase
    {
        /// <summary>
        /// An attribute to carry the entity level information in this model.
        /// </summary>
        private T _MyEntity;

        /// <summary>
        /// A mechanism to allow this object to get to its composite items inside.  In order to use this
        /// you need to either mix the interface in, or you are going to need to patch it in via a partial class with
        /// LINQ to SQL.  The easiest way to do this is mix in these small methods to get them working.
        /// </summary>
        public T MyEntity
        {
            // A plain stored reference with no change notification or tracking of its own.
            get { return _MyEntity; }
            set { _MyEntity = value; }
        }

    }
}
