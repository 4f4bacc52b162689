namespace FullSerializer {
    /// <summary>
    /// Determines which fields and properties will be serialized.
    /// </summary>
    public enum fsMemberSerialization {
        /// <summary>
        /// Only members that are explicitly marked for serialization will be serialized.
        /// </summary>
        OptIn,

        /// <summary>
        /// Every member that isn't explicitly excluded will be serialized.
        /// </summary>
        OptOut,

        /// <summary>
        /// The default behavior is used.
        /// </summary>
        Default
    }
}
