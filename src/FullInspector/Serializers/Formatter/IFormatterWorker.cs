using System.Runtime.Serialization;

namespace FullInspector.Serializers.Formatter {
    /// <summary>
    /// A work instance that is performed by a FormatterSerializer. A worker is able to provide additional
    /// metadata, such as surrogates, to the FormatterSerializer.
    /// </summary>
    public interface IFormatterWorker {
        /// <summary>
        /// Lets the worker register surrogates and use the streaming context before formatting.
        /// </summary>
        void Work(DictionarySurrogateSelector surrogates, StreamingContext context);
    }
}
