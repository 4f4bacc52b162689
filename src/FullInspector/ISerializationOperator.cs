/*
 * Maps Unity object references to integer storage ids and back.
 */
using System;
using UnityEngine;

namespace FullInspector {
    public interface ISerializationOperator {
        UnityEngine.Object RetrieveObjectReference(int storageId);
        int StoreObjectReference(UnityEngine.Object obj);
    }
}
