/*
 * Runs its cooldown every frame and shows the sprite and label from Init until the end or a Hide
 * call.
 */
using UnityEngine;

public class CDEffect : CDBase {
	
	public UILabel text;
	
	void OnEnd(){
		cdSprite.enabled=false;
		text.enabled=false;
	}
	
	public void Hide(){
		cdSprite.enabled=false;
		text.enabled=false;
	}
	
	public override void Init(float cdLength, bool add=false){
		base.Init(cdLength, add);
		cdSprite.enabled=true;
		text.enabled=true;
		// Removing first stops repeated Init calls from stacking OnEnd.
		onCDEnd-=OnEnd;
		onCDEnd+=OnEnd;
	}

	// Update is called once per frame
	void Update () {
		CheckCD();
	}
}
