using ProtoBuf;
using UnityEngine;

namespace FullInspector.Serializers.ProtoBufNet {
    // Holds the active ISerializationOperator in a static variable so that it
    // does not have to be passed along with each object.
    internal static class UnityObjectReferenceHack
    {
        /// <summary>
        /// This static field is shared across threads; it holds whichever operator was set last.
        /// </summary>
        public static ISerializationOperator ActiveOperator;
    }
}
