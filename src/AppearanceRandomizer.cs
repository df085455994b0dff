/*
 * Picks one random tint and one random uniform scale factor when the object starts and applies
 * them once. The tint comes from the ranges of the selected color mode and is written to the
 * _TintColor uniform: through the Actor's material property block when one exists, otherwise onto
 * every child renderer material that has that property.
 */
using UnityEngine;

/// <summary>
/// Appearance randomizer allows you to quickly change color and scale 
/// </summary> 
public sealed class AppearanceRandomizer : MonoBehaviour
{
	public enum ColorMode {Lightness,RGB,HSV}

	[Header ("Multiply color (random from-to)")]
	public ColorMode colorMode;

	[ShowWhen("colorMode",ShowWhenAttribute.Condition.Equals,(int)ColorMode.RGB)]
	public Vector2 r = new Vector2(0.5f,1.5f);
	[ShowWhen("colorMode",ShowWhenAttribute.Condition.Equals,(int)ColorMode.RGB)]
	public Vector2 g = new Vector2(0.5f,1.5f);
	[ShowWhen("colorMode",ShowWhenAttribute.Condition.Equals,(int)ColorMode.RGB)]
	public Vector2 b = new Vector2(0.5f,1.5f);

	[ShowWhen("colorMode",ShowWhenAttribute.Condition.Equals,(int)ColorMode.Lightness)]
	public Vector2 lightness = new Vector2(0.5f,1.5f);

	[ShowWhen("colorMode",ShowWhenAttribute.Condition.Equals,(int)ColorMode.HSV)]
	public Vector2 h = new Vector2(0f,1f);
	[ShowWhen("colorMode",ShowWhenAttribute.Condition.Equals,(int)ColorMode.HSV)]
	public Vector2 s = new Vector2(1f,1f);
	[ShowWhen("colorMode",ShowWhenAttribute.Condition.Equals,(int)ColorMode.HSV)]
	public Vector2 v = new Vector2(1f,1f);

	[Header ("Multiply object scale (random from-to)")]
	public Vector2 scale = new Vector2(1f,1f);
	
	void Start () 
	{
		Color randomColor;

		switch (colorMode)
		{
		// Each channel is rolled on its own, so with the default 0.5 to 1.5 ranges a channel may
		// come out above 1.
		case ColorMode.RGB:
			randomColor = new Color(Random.Range(r.x,r.y),Random.Range(g.x,g.y),Random.Range(b.x,b.y));
			break;
		case ColorMode.HSV:
			randomColor = Color.HSVToRGB(Random.Range(h.x,h.y),Random.Range(s.x,s.y),Random.Range(v.x,v.y));
			break;
		case ColorMode.Lightness:
		// Any value outside the three enum members also falls back to this gray tint, with equal
		// R, G and B.
		default:
			float newLightness = Random.Range(lightness.x,lightness.y);
			randomColor  = new Color(newLightness,newLightness,newLightness);
			break;
		}

		Actor actor = this.GetComponent <Actor>();
		if (actor != null && actor.GetMaterialPropertyBlock() != null) 
		{
			actor.GetMaterialPropertyBlock().SetColor(Actor.Uniforms._TintColor,randomColor);
			actor.ApplyMaterialPropertyBlock();
		} else 
		{
			// Reading Renderer.materials below yields per-renderer material instances, so the tint
			// does not reach shared materials used by other objects.
			Renderer[] rds = this.GetComponentsInChildren <Renderer>();
			if(rds==null)
			{
				return;
			}
			foreach (Renderer rd in rds) 
			{
				Material[] mats = rd.materials;
				if(mats==null)
				{
					continue;
				}
				foreach (Material mat in mats) 
				{
					if(mat.HasProperty(Actor.Uniforms._TintColor))
					{
						mat.SetColor(Actor.Uniforms._TintColor,randomColor);
					}
				}
			}
		}

		// Scale is multiplied, not set: localScale (2,2,2) with a roll of 1.1 becomes
		// (2.2,2.2,2.2).
		gameObject.transform.localScale *= Random.Range(scale.x,scale.y);
	}
}
