using UnityEngine;

/// <summary>
/// Has no effect of its own; MissileComplex checks for it by name.
/// </summary>
public class MissileRetargetTech : Technology
{

}
