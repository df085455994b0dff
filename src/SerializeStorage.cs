/*
 * XML record for one gift tree node. It mirrors the GiftWindowNode settings, storing colour,
 * position and size as serializable vectors, texts as ints, and tree links as child ids.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class SerializeStorage
{
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("name")]
	public string name;

	[XmlElement("colors")]
	public SerializableVector4 color;

	[XmlElement("position")]
	public SerializableVector2 position;

	[XmlElement("size")]
	public SerializableVector2 size;

	/// <summary>
	/// Texts are stored here as single ints, unlike the TranslatableText objects on the node.
	/// </summary>
	[XmlElement("displayName")]
	public int displayName;

	[XmlElement("displayDescription")]
	public int displayDescription;

	[XmlElement("displayGoldDescritption")]
	public int displayGoldDescritption;

	[XmlAttribute("animationSpeed")]
	public float animationSpeed;

	[XmlAttribute("skillId")]
	public int skillId;

	[XmlAttribute("abilityStr")]
	public int abilityStr;

	[XmlAttribute("abilityAgi")]
	public int abilityAgi;

	[XmlAttribute("abilityWil")]
	public int abilityWil;

	[XmlAttribute("abilityEnd")]
	public int abilityEnd;

	[XmlArray]
	[XmlArrayItem(ElementName = "skills")]
	public string[] skills;

	[XmlArray]
	[XmlArrayItem(ElementName = "childId")]
	public int[] childsId;

	[XmlAttribute("character")]
	public GuiGift.characterSlot character;

	/// <summary>
	/// The XML attribute name differs from the field name, so saved files use giftSlotChild.
	/// </summary>
	[XmlAttribute("giftSlotChild")]
	public GuiGift.TreePosition treePosition;
}
