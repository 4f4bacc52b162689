namespace FullInspector {
    /// <summary>
    /// A processor that is run on the Full Inspector settings.
    /// </summary>
    public interface fiSettingsProcessor {
        /// <summary>
        /// Runs over the Full Inspector settings.
        /// </summary>
        void Process();
    }
}
