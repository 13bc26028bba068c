/*
 * Fades a full-screen texture to black or back to clear over a given time, with Update running
 * only while the component is enabled. FadeBlackThenLight gives half its time to the fade to black
 * and, once that finishes, chains a fade back to clear using the same half.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour {

	public UITexture fadeTexture;
	public bool isRunning=false;
	
	
	private float endTime=0;
	private bool alphaAdd=true;
	private bool fade2=false;
	float time=1;
	
	void Awake(){
		fadeTexture.enabled=false;
		enabled=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isRunning){
			enabled=false;
		}
		if(alphaAdd){
			if(fadeTexture.alpha>0.99f){
				System.GC.Collect();
				if(fade2){
					FadeToLight(time);
					return;
				}
				isRunning=false;
				enabled=false;
			}
			// Lerp clamps its factor, so alpha goes from 0 at the start to 1 at endTime, e.g.
			// halfway through a 1 s fade gives 0.5.
			fadeTexture.alpha=Mathf.Lerp(1,0f,(endTime-Time.time)/time);
		}else{
			if(fadeTexture.alpha<0.01f){
				isRunning=false;
				enabled=false;
				fadeTexture.enabled=false;
				fade2=false;
			}
			fadeTexture.alpha=Mathf.Lerp(0,1,(endTime-Time.time)/time);
		}
	}
	
	public void FadeBlackThenLight(float t=1){
		fade2=true;
		FadeToBlack(t*0.5f);
	}
	
	public void FadeToBlack(float t=1){
		fadeTexture.alpha=0;
		fadeTexture.enabled=true;
		time=t;
		endTime=t+Time.time;
		enabled=true;
		alphaAdd=true;
		isRunning=true;
	}
	
	public void ShowBlack(){
		fadeTexture.alpha=0;
		fadeTexture.enabled=true;
	}
	
	public void FadeToLight(float t=1){
		fadeTexture.alpha=1;
		fadeTexture.enabled=true;
		time=t;
		endTime=t+Time.time;
		enabled=true;
		alphaAdd=false;
		isRunning=true;
	}
}
