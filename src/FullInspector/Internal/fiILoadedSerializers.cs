/*
 * Exposes the default serializer provider type and all loaded provider types.
 */
using System;

namespace FullInspector.Internal {
    public interface fiILoadedSerializers {
        Type DefaultSerializerProvider { get; }
        Type[] AllLoadedSerializerProviders { get; }
    }
}
