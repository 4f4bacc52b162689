using FullInspector.Internal;

namespace FullInspector {
    /// <summary>
    /// This defines what properties and methods are shown by the inspector. If a property or method is not
    /// interested, it will not be shown in the inspector.
    /// </summary>
    public interface IInspectedMemberFilter {
        /// <summary>
        /// Determines whether this filter is interested in the given property. If it is not interested,
        /// it will not be shown in the inspector.
        /// </summary>
        bool IsInterested(InspectedProperty property);

        /// <summary>
        /// Determines whether this filter is interested in the given method. If it is not interested,
        /// it will not be shown in the inspector.
        /// </summary>
        bool IsInterested(InspectedMethod method);
    }
}
