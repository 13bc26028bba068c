/*
 * Displays a boost icon whose cooldown sprite drains from full to empty over a set time, then
 * hides itself and reports the end to the game window. A time of zero shows the icon with no
 * countdown.
 */
using UnityEngine;

public class BoostCD : MonoBehaviour {
	
	public UISprite boostIcon;
	public UISprite cdTexture;
	
	internal float endBoostCDTime;
	internal float boostTime;
	internal bool isShowBoostCD;
	internal bool enableCD;
	
	void Awake(){
		isShowBoostCD=false;
		gameObject.SetActiveRecursively(false);
	}
	
	void OnEnable(){
		if(!isShowBoostCD){
			gameObject.SetActiveRecursively(false);
			return;
		}
	}
	
	public void Show(float time=0){
		cdTexture.fillAmount=1;
		isShowBoostCD=true;
		if(time!=0){
			endBoostCDTime=Time.time+time;
			boostTime=time;
			enableCD=true;
		}else{
			enableCD=false;
		}
		gameObject.SetActiveRecursively(true);
	}
	
	public void Hide(){
		isShowBoostCD=false;
		gameObject.SetActiveRecursively(false);
	}

	// Update is called once per frame
	void Update () {
		if(!enableCD){
			return;
		}
		if(Time.time>endBoostCDTime){
			Hide();
			UIManager.instance.gameWin.OnBoostEnd(this);
			return;
		}
		// Fraction of the boost still left, e.g. 3 s remaining of a 10 s boost gives 0.3.
		float cdF=(endBoostCDTime-Time.time)/boostTime;
		cdTexture.fillAmount=cdF;
	}
}
