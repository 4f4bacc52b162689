/*
 * Wraps a single fiGraphMetadata reference as a child entry.
 */
namespace FullInspector {
    public struct fiGraphMetadataChild {
        public fiGraphMetadata Metadata;
    }
}
