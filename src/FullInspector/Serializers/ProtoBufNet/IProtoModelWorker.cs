/*
 * One unit of work applied to a protobuf-net RuntimeTypeModel.
 */
using ProtoBuf.Meta;

namespace FullInspector.Serializers.ProtoBufNet {
    public interface IProtoModelWorker {
        void Work(RuntimeTypeModel model);
    }
}
