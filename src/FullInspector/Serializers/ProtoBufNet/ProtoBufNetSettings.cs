/*
 * Fixed settings: the precompiled protobuf-net serializer's type name and an automatic DLL
 * recompilation flag.
 */
namespace FullInspector.Serializers.ProtoBufNet {
    public static class ProtoBufNetSettings {
        public const string PrecompiledSerializerTypeName = "ProtoBufNetPrecompiledSeriaizer";
        public const bool AutomaticDllRecompilation = true;
    }
}
