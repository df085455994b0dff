/*
 * Trigger holding a controller and a number, whose enter handler does nothing.
 */
using UnityEngine;

public class ti_puzzle_box : Trigger
{
    public ti_puzzle_boxes controller = null;
    public int trigger_number;

    public void OnTriggerEnter(Collider col)
    {
    }
}
