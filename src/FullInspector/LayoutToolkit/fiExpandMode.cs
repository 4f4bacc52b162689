/*
 * Two layout sizing modes: an element either expands or stays fixed.
 */
namespace FullInspector.LayoutToolkit {
    public enum fiExpandMode {
        Expand,
        Fixed
    }
}
