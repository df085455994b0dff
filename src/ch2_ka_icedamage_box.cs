/*
 * Declares a trigger type that adds nothing to what Trigger supplies.
 */
using UnityEngine;

public class ch2_ka_icedamage_box : Trigger {
}
