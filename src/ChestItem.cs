/*
 * Chest slot that shows one of four button states: shop, unlock, a running countdown or open, plus
 * an "x" count label where one exists. SetLeftTime starts a CountDownLabel that calls
 * FinishCountDown on this object at zero, and that method passes the chest index to the boxes
 * window.
 */
using UnityEngine;

public class ChestItem : MonoBehaviour {

	public int chestIdx;
	
	public GameObject timeGo;
	public GameObject shopBt;
	public GameObject unlockBt;
	public GameObject openBt;
	
	public UILabel timeLeftTxt;
	public UILabel numTxt;
	
	
	public void SetShop(){
		timeGo.SetActiveRecursively(false);
		shopBt.SetActiveRecursively(true);
		unlockBt.SetActiveRecursively(false);
		openBt.SetActiveRecursively(false);
		// numTxt is optional; slots without it skip the count.
		if(numTxt){
			numTxt.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void SetUnlock(int num){
		timeGo.SetActiveRecursively(false);
		shopBt.SetActiveRecursively(false);
		unlockBt.SetActiveRecursively(true);
		openBt.SetActiveRecursively(false);
		if(numTxt){
			numTxt.gameObject.SetActiveRecursively(true);
			numTxt.text="x"+num.ToString();
		}
	}
	
	public void SetLeftTime(System.DateTime _endTick,int num){
		timeGo.SetActiveRecursively(true);
		shopBt.SetActiveRecursively(false);
		unlockBt.SetActiveRecursively(false);
		openBt.SetActiveRecursively(false);
		// Passing this gameObject makes the label send FinishCountDown here when the time runs
		// out.
		timeLeftTxt.GetComponent<CountDownLabel>().StartShow(gameObject,_endTick);
		
		if(numTxt){
			numTxt.gameObject.SetActiveRecursively(true);
			numTxt.text="x"+num.ToString();
		}
	}
	
	public void SetOpen(int num){
		timeGo.SetActiveRecursively(false);
		shopBt.SetActiveRecursively(false);
		unlockBt.SetActiveRecursively(false);
		openBt.SetActiveRecursively(true);
		if(numTxt){
			numTxt.gameObject.SetActiveRecursively(true);
			numTxt.text="x"+num.ToString();
		}
	}
	
	public void FinishCountDown(){
		UIManager.instance.boxesWin.ChestFinishCountDown(chestIdx);
	}
}
