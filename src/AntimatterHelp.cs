/*
 * Adds no conditions of its own, so it triggers at once and never satisfies itself, using the
 * HelpEvent defaults.
 */
using UnityEngine;

public class AntimatterHelp : HelpEvent
{
}
