/*
 * A structure subclass that adds nothing to the base Structure behavior.
 */
using UnityEngine;

public class EmptyStructure : Structure
{

}
