/*
 * Component that only holds a list of item reference strings.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class ItemPart : MonoBehaviour {
    public List<string> itemReferences = new List<string>();
}
