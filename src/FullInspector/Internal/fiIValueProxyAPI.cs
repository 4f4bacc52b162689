/*
 * Wraps a settable Value with explicit calls to save and load its state.
 */
namespace FullInspector.Internal {
    public interface fiIValueProxyAPI {
        object Value { get; set; }
        void SaveState();
        void LoadState();
    }
}
