/*
 * Shows the selected sprite only while the object is pressed, and does nothing if no sprite is
 * assigned.
 */
using UnityEngine;

public class BottomItem : MonoBehaviour {

	public UISprite selectedSprite;
	
	void OnPress(bool isPressed){
		if(selectedSprite==null){
			return;
		}
		if(isPressed){
			selectedSprite.enabled=true;
		}else{
			selectedSprite.enabled=false;
		}
	}
}
