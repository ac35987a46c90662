/*
 * Bit flags, combined with bitwise OR, that switch reorderable-list behaviours and display options
 * on or off.
 */
using UnityEngine;

namespace Tellafen.FarlandSkies.Core.Games.Collections
{
    [System.Flags]
    public enum ReorderableListFlags
    {
        DisableReordering = 1 << 0,
        HideAddButton = 1 << 1,
        HideRemoveButtons = 1 << 2,
        DisableContextMenu = 1 << 3,
        DisableDuplicateCommand = 1 << 4,
        DisableAutoFocus = 1 << 5,
        ShowIndices = 1 << 6,
        /// <summary>
        /// Bit 7 (value 128) is unassigned, so this value is 256.
        /// </summary>
        DisableAutoScroll = 1 << 8,
        ShowSizeField = 1 << 9,
    }
}
