using System;

namespace FullInspector.Rotorz.ReorderableList {
    /// <summary>
    /// Each value is a single bit, so any of the list options can be combined.
    /// </summary>
    [Flags]
    public enum ReorderableListFlags : int {
        /// <summary>
        /// Disable dragging of items to change their order.
        /// </summary>
        DisableReordering = 1 << 0,
        /// <summary>
        /// Hide add button even for list types that know how to add new items.
        /// </summary>
        HideAddButton = 1 << 1,
        /// <summary>
        /// Hide remove button even for list types that know how to remove items.
        /// </summary>
        HideRemoveButtons = 1 << 2,
        /// <summary>
        /// Disable cut/copy/paste/duplicate context menu.
        /// </summary>
        DisableContextMenu = 1 << 3,
        /// <summary>
        /// Disable duplicate command in context menu.
        /// </summary>
        DisableDuplicateCommand = 1 << 4,
        /// <summary>
        /// Do not automatically focus the first control.
        /// </summary>
        DisableAutoFocus = 1 << 5,
        /// <summary>
        /// Display indices of items in the list.
        /// </summary>
        ShowIndices = 1 << 6,
        /// <summary>
        /// Disable clipping of non-visible items.
        /// </summary>
        DisableClipping = 1 << 7
    }
}
