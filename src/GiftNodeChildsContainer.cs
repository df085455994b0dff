/*
 * XML root wrapping an array of SerializeStorage records, one per GiftNode element.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("GiftNodeChilds")]
public class GiftNodeChildsContainer
{
	[XmlArray("GiftNodes")]
	[XmlArrayItem("GiftNode")]
	public SerializeStorage[] GiftNodeContainer;
}
