using UnityEngine;

/// <summary>
/// The ReadOnly attribute causes the field to display as a non-editable label in the inspector
/// WARNING: This only works for non-MonoBehaviour objects, which disregard the propertyDrawer refresh restraints.
///          Please use the RuntimeReadOnly attribute for properties in MonoBehaviours to reduce inspector lag!
/// To Use: Add ReadOnly as an attribute to any property and it will not be editable in the inspector
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute {
}

// Used for runtime code refresh.
// Use me for any property attributes on MonoBehaviour.
public class RuntimeReadOnlyAttribute : PropertyAttribute {
}
	
// Only used at runtime.
public class RuntimeOnlyReadOnlyAttribute : PropertyAttribute {
}
