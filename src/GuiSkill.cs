/*
 * Holds a skill button's icon, helper and translatable texts; SetTopText writes to the top label
 * and does nothing when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

// gui skill button class
public class GuiSkill : MonoBehaviour
{
	public Text topText;
	public string slot = string.Empty;

	public Sprite icon { get; set; }
	public RPGSkillHelper skillHelper { get; set; }
	public TranslatableText nameSkill { get; set; }
	public TranslatableText descriptionSkill { get; set; }

	public void SetTopText(string text)
	{
		if(topText != null) {
			topText.text = text;
		}
	}
}
