using UnityEngine;

/// <summary>
/// Has no effect of its own and only runs the shared unlocks.
/// </summary>
public class MissileTech : Technology
{
    
}
