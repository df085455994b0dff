/*
 * When disabled, clears the sprite of each non-null Image in requiredPuppets and deactivates its
 * GameObject; null entries are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GuiCharArea : MonoBehaviour {

	public List<Image> requiredPuppets = new List<Image>();

	private void OnDisable(){
		for(int i=0; i<requiredPuppets.Count; i++){
			if(requiredPuppets[i] != null){
				requiredPuppets[i].sprite = null;
				requiredPuppets[i].gameObject.SetActive(false);
			}
		}
	}
}
