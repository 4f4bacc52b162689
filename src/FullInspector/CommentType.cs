namespace FullInspector {
    /// <summary>
    /// The different types of comments you can display in the editor.
    /// </summary>
    public enum CommentType {
        None,
        Info,
        Warning,
        Error
    }
}
