/*
 * Defines a plain class whose Start method is empty, so it does no work.
 */
using UnityEngine;

public class herolvl
{
    public void Start()
    {
    }




}
