/*
 * Adds nothing to Trigger, so it relies entirely on the base class behaviour.
 */
using UnityEngine;

public class dungeon_demo_diera01_trap : Trigger
{
}
