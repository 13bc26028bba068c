/*
 * Turns on each bottom-bar marker from its window's state check; the fourth stays off until the
 * fifth level has at least one star.
 */
using UnityEngine;

public class BottomItemSign : MonoBehaviour {

	public UISprite[] itemSign;


	public void SetSign(){
		
		itemSign[0].enabled=CharacterWin.CheckStates();
		
		itemSign[1].enabled=SkateWin.CheckStates();
		
		itemSign[2].enabled=SuperPowerWin.CheckStates();
		
		if(PlayerDataManager.instance.playerData.levelStar[4]>0){
			itemSign[3].enabled=UAVWin.CheckStates();
		}else{
			itemSign[3].enabled=false;
		}
	}
}
