/*
 * A stat-boost structure that adds nothing to the base StatBoostStructure behavior.
 */
using UnityEngine;

public class TerrainStructure : StatBoostStructure
{

}
