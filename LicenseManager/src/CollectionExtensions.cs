/*
 * Adds an extension method that replaces an IList's contents with the items of another list,
 * keeping their order.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Container class for extension methods on certain classes
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Clears the given collection and initializes it with the
        /// content of the other collection.
        /// </summary>
        /// <typeparam name="T">The type of object in the collection</typeparam>
        /// <param name="collection">The collection to operate on</param>
        /// <param name="newCollection">The collection of new objects</param>
        public static void ClearAndInitialize<T>(this IList<T> collection, IList<T> newCollection)
        {
            // Only the target must be non-null; a null newCollection is allowed.
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            // Clearing happens before the check on newCollection, so the target is always emptied,
            // and a null source leaves it empty.
            collection.Clear();

            if (newCollection != null)
            {
                foreach (T item in newCollection)
                {
                    collection.Add(item);
                }
            }
        }
    }
}
