namespace FullInspector {
    /// <summary>
    /// Provides a value that determines the order in which annotations are considered by the inspector.
    /// </summary>
    public interface IInspectorAttributeOrder {
        /// <summary>
        /// This is a double, so new orders can be inserted between existing ones.
        /// </summary>
        double Order { get; }
    }
}
