using System;

namespace FullInspector {
    /// <summary>
    /// Describes a serializer, including the attributes that opt members in or out.
    /// </summary>
    public interface fiISerializerMetadata {
        /// <summary>
        /// A unique id for the serializer that provides this metadata.
        /// </summary>
        Guid SerializerGuid { get; }

        /// <summary>
        /// The type of the serializer.
        /// </summary>
        Type SerializerType { get; }

        /// <summary>
        /// This determines the set of annotation types that the serializer is interested in.
        /// </summary>
        Type[] SerializationOptInAnnotationTypes { get; }

        /// <summary>
        /// This determines the set of annotation types that are not of interest to the serializer.
        /// </summary>
        Type[] SerializationOptOutAnnotationTypes { get; }
    }
}
