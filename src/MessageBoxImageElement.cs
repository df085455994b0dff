/*
 * Fills a pooled message-box entry: the label shows the localized display name for the given name,
 * and when no sprite is passed the image takes the first actor sprite whose name matches the
 * player's sprite name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxImageElement : APoolableObject
{
	public Image image;
	public Text text;
	public void Assign(string name, Sprite sprite = null)
	{
        this.text.text = GFLanguageManager.GetTextValue(Utils.GetPlayerDisplayName(name));

        // Assign sprite by name if none provided
        if (sprite == null)
        {
            var spriteName = Utils.GetPlayerSpriteName(name);
            foreach (var actorSprite in GuiResources.Instance.actors)
            {
                if (actorSprite.name == spriteName)
                {
                    sprite = actorSprite;
                    break;
                }
            }
        }

        this.image.sprite = sprite;
    }
}
