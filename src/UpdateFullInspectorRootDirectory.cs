using FullInspector;

// If your extensions are not located in `Assets/FullInspector2`, modify this
// to reflect the new root directory.
public class UpdateFullInspectorRootDirectory : fiSettingsProcessor {
    public void Process () {
        // The path must match where FullInspector actually lives in the project.
        fiSettings.RootDirectory = "Assets/3rdParty/FullInspector2/";
    }
}
