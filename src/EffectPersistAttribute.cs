using System;
using UnityEngine;


/// <summary>
/// Effect that will not be destroyed immidietly if explicit Destroy method is called 
/// It will be destoyed only after duration set in persistDuration parameter is finished
///    
/// Instance of this attribute in the FX type
/// </summary>
public class EffectPersistAttribute : Attribute
{

}
