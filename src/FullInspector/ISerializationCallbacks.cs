namespace FullInspector {
    /// <summary>
    /// Instances that implement this interface will receive calls before and after serialization
    /// and deserialization.
    /// </summary>
    public interface ISerializationCallbacks {
        /// <summary>
        /// This is called before serialization occurs.
        /// </summary>
        void OnBeforeSerialize();

        /// <summary>
        /// This is called after serialization occurs.
        /// </summary>
        void OnAfterSerialize();

        /// <summary>
        /// This is called before deserialization occurs.
        /// </summary>
        void OnBeforeDeserialize();

        /// <summary>
        /// This is called after deserialization occurs.
        /// </summary>
        void OnAfterDeserialize();
    }
}
