/*
 * Maps grid coordinates to prefabs that PlanetGrid builds instantly at Start. The class is
 * serialized with FullInspector's FullSerializer so the dictionary can be stored.
 */
using UnityEngine;
using FullInspector;
using System.Collections.Generic;

[RequireComponent(typeof(PlanetGrid))]
public class PlanetStart : BaseBehavior<FullSerializerSerializer> {
    public Dictionary<Vector2, GameObject> startingStructures;
}

[System.Serializable]
public class StartingStructure {
    private int x;
    private int y;
    private GameObject structure;
}
