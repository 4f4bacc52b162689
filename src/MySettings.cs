/*
 * Turns on Full Inspector warnings when its settings processor runs.
 */
using FullInspector;

public class MySettings : fiSettingsProcessor {
    public void Process() {
        fiSettings.EmitWarnings = true;
    }
}
