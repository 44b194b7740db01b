namespace ValidationFramework.ExtendedBoundField.Comparers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;

    /// <summary>
    /// This is a comparer to allow comparing objects of type "T" in two observable collection of type T.
    /// 
    /// This guy really gets invaluable when trying to play games and make an ExtendedBoundField actually do the
    /// IsChanged function on a collection of objects.
    /// 
    /// The result of a comparison is 0 if they are the same, or -1 otherwise... typical semantics for the way
    /// this comparer works.
    /// </summary>
    /// <typeparam name="T">The type of object we are comparing in the list</typeparam>
    public class ObservableCollectionComparer<T> : Comparer<ObservableCollection<T>>
    {
        /// <summary>
        /// This is the comparer that is associated with the type T.  If this guy is null,
        /// we use a straight equals check on the two types in question.
        /// </summary>
        private Comparer<T> _itemComparer = null;

        /// <summary>
        /// Default constructor, that doesn't do anything
        /// special since the default _itemComparer is supposed to be set to null... and we will use "Equals" in
        /// this case.
        /// </summary>
        public ObservableCollectionComparer()
        {
        }

        /// <summary>
        /// A constructor to receive a comparer to use as the _itemComparer and use it instaed of the "Equals" check.
        /// </summary>
        /// <param name="itemComparer">The comparer to use on objects in the list</param>
        public ObservableCollectionComparer(Comparer<T> itemComparer)
        {
            // A null comparer here falls back to Equals on each item.
            _itemComparer = itemComparer;
        }

        /// <summary>
        /// This is the guts for this guy, that will actually do the comparison.  See the class documentation above
        /// for a better explanation of this comparer.
        /// </summary>
        /// <param name="x">One object to check</param>
        /// <param name="y">The other object to check</param>
        /// <returns>0 if they are "equal", or -1 otherwise</returns>
        public override int Compare(ObservableCollection<T> x, ObservableCollection<T> y)
        {
            // Both collections must be non-null. A mismatch returns -1, never 1, so this gives
            // equality only, not an ordering.
            if (x.Count != y.Count)
            {
                return -1;
            }

            // each item of y may match only one item of x
            bool[] matched = new bool[y.Count];

            // Order does not matter: every x item must claim a distinct unclaimed y item. For
            // example {a,a} against {a,b} fails because the second a finds nothing left. The cost
            // grows as Count squared.
            for (int i = 0; i < x.Count; i++)
            {
                T item1 = x[i];
                bool found = false;

                for (int j = 0; j < y.Count; j++)
                {
                    if (matched[j])
                    {
                        continue;
                    }

                    T item2 = y[j];

                    if (_itemComparer == null)
                    {
                        if (item1.Equals(item2))
                        {
                            found = true;
                            matched[j] = true;
                            break;
                        }
                    }
                    else
                    {
                        // Only 0 counts as a match; a nonzero result of either sign does not.
                        if (_itemComparer.Compare(item1, item2) == 0)
                        {
                            found = true;
                            matched[j] = true;
                            break;
                        }
                    }
                }
                // One unmatched x item ends the comparison at once.
                if (!found)
                {
                    return -1;
                }
            }

            return 0; // things are both "-ok-"
        }
    }
}
