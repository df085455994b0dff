/*
 * Holds a serializable, initially empty list of VisualEffect values.
 */
using System;
using System.Collections.Generic;



[Serializable]
public class VisualEffectList
{
	public List<VisualEffect> list = new List<VisualEffect>();
}
