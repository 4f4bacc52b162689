using System.Collections.Generic;

namespace FullInspector {
    /// <summary>
    /// An object whose state is saved to and restored from serialized keys, values and object references.
    /// </summary>
    public interface ISerializedObject {
        void RestoreState();
        void SaveState();

        List<UnityEngine.Object> SerializedObjectReferences { get; set; }
        List<string> SerializedStateKeys { get; set; }
        List<string> SerializedStateValues { get; set; }
    }
}
