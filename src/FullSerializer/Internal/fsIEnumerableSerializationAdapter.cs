using System;
using System.Collections;
using System.Collections.Generic;

namespace FullSerializer.Internal {
    /// <summary>
    /// Provides a common way of interacting with generic types that support IEnumerable and a constructor
    /// that takes no arguments.
    /// </summary>
    public interface fsIEnumerableSerializationAdapter {

        /// <summary>
        /// Returns true if the provided object is a valid instance for this adapter.
        /// </summary>
        bool IsValid(Type objectType);

        /// <summary>
        /// Iterate over all of the items.
        /// </summary>
        IEnumerable Iterate(object collection);

        /// <summary>
        /// Return an approximate size of items in the collection.
        /// </summary>
        int HintSize(object collection);

        /// <summary>
        /// Adds an item to the given collection.
        /// </summary>
        void Add(object collection, object item);

        /// <summary>
        /// Returns the element type for a given collection instance type
        /// </summary>
        Type GetElementType(Type objectType);
    }
}
