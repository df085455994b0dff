/*
 * Adds nothing to its Trigger base; all of its behavior is inherited.
 */
using UnityEngine;

public class ch1_hos_startbox : Trigger {}
