/*
 * Prefab kinds as combinable bit flags, one bit each.
 */
using System;

namespace FullInspector {
    [Flags]
    public enum VerifyPrefabTypeFlags {
        /// <summary>
        /// None is 1, not 0, so it is tested like any other flag.
        /// </summary>
        None = 1 << 0,

        Prefab = 1 << 1,
        ModelPrefab = 1 << 2,
        PrefabInstance = 1 << 3,
        ModelPrefabInstance = 1 << 4,
        MissingPrefabInstance = 1 << 5,
        DisconnectedPrefabInstance = 1 << 6,
        DisconnectedModelPrefabInstance = 1 << 7
    }
}
