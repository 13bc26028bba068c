/*
 * Scrolls the level-map camera along z with single-finger vertical drags. LateUpdate turns touch
 * phases into DragStart, Drag and DragEnd. Drag moves the camera and records speeds. DragEnd then
 * either eases the camera back inside zMin..zMax or starts a slowing glide from the averaged
 * speed.
 */
using UnityEngine;
using System.Collections;

public class MoveCamera : MonoBehaviour {
	
	public float moveFactor=0.05f;
	public float speedThreold=1f;
	
	DragSpeed dragSpeed;
	
	public float zMin=-1.32f;
	public float zMax=40f;
	
	
	Transform cameraTrans;
	UICamera uiCamera;
	Camera cam;
	
	void Awake(){
		dragSpeed=new DragSpeed();
		cameraTrans=UIScene.instance.sceneMainCamera.transform;
		uiCamera=cameraTrans.GetComponent<UICamera>();
		cam=cameraTrans.camera;
	}
	
	void OnEnable(){
		int nextLevel=PlayerDataManager.instance.playerData.nextLevel;
		if(nextLevel%9==4){
			nextLevel--;
		}
		// Lerp clamps, so e.g. level 50 sits about halfway along and levels past 99 stay at zMax.
		float f=Mathf.Lerp(zMin,zMax,nextLevel/99f);
		
		cameraTrans.SetLocalPositionZ(f);
		
		cam.enabled=true;
		uiCamera.enabled=true;
	}
	
	public void OnDisable(){
		if(uiCamera){
			uiCamera.enabled=false;
		}
	}
	
	bool isPressed=false;
	bool isDrag=false;
	Vector2 lastPos;
	Vector2 delta;
	void LateUpdate () {
		if(Input.touchCount<1){
			return;
		}
		Touch touch = Input.GetTouch(0);
		if(!isPressed && UICamera.hoveredObject != null)
			return;
		switch(touch.phase){
		case TouchPhase.Began:
			lastPos=touch.position;
			isPressed=true;
			DragStart();
			break;
		case TouchPhase.Moved:
			if(!isPressed){
				DragStart();
				isPressed=true;
				lastPos=touch.position;
				return;
			}
			delta=touch.position-lastPos;
			// Scrolling starts only after more than 10 pixels of vertical travel, so taps do not
			// move the camera.
			if(!isDrag && Mathf.Abs(delta.y)>10){
				isDrag=true;
			}
			if(isDrag){
				lastPos=touch.position;
				Drag(delta);
			}
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if(isDrag){
				DragEnd();
				isDrag=false;
			}	
			isPressed=false;
			break;
		}
	}
	
	void Start () {
	
	}
	 
	 
	public void Drag(Vector2 delta){
		float z=cameraTrans.position.z;
		if(z<zMin || z>zMax){
			// Outside the bounds the drag is damped to 30%, giving a rubber-band feel before
			// DragEnd springs back.
			delta.y*=0.3f;
		}
		
		dragSpeed.addSp(-delta.y/Time.deltaTime);
		cameraTrans.AddTransformPosZ(-delta.y*moveFactor);
	}
	
	public void DragStart(){
		dragSpeed.Clear();
	}
	
	public void DragEnd(){
		float z=cameraTrans.position.z;
		if(z<zMin){
			StartCoroutine(MoveToPos(z,zMin));
			return;
		}
		if(z>zMax){
			StartCoroutine(MoveToPos(z, zMax));
			return;
		}
		float sp=dragSpeed.avgSp();
		// Speed is cut to 70%, capped at ±2000, then scaled to world units; e.g. 1000 with factor
		// 0.05 gives 35.
		sp=Mathf.Clamp(sp*0.7f,-2000,2000)*moveFactor;
		if(Mathf.Abs(sp)>speedThreold){
			StartCoroutine(MoveOn(sp));
		}
	}
	
	/// <summary>
	/// Ring buffer of the last ten drag speeds.
	/// </summary>
	private class DragSpeed{
		public const int LEN=10;
		float[] a;
		int idx;
		
		public DragSpeed(){
			a=new float[LEN];
			idx=0;
		}
		
		public void Clear(){
			for(int i=0;i<LEN;i++){
				a[i]=0;
			}
			idx=0;
		}
		
		public void addSp(float sp){
			a[idx]=sp;
			idx=(idx+1)%LEN;
		}
		
		public float avgSp(){
			int div=LEN;
			// A zero in the next slot is taken to mean the buffer has not wrapped, so the sum is
			// divided by idx instead of ten.
			if(a[idx]==0){
				div=idx;
			}
			float sp=0;
			for(int i=0;i<LEN;i++){
				sp+=a[i];
			}
			if(div==0){
				return 0;
			}
			return sp/div;
		}
		
	}
	
	IEnumerator MoveOn(float sp){
		yield return null;
		// The glide lasts |sp|/20 seconds, e.g. 35 gives 1.75 s, with speed easing linearly to
		// zero; a new press stops it.
		float dragTime=(Mathf.Abs(sp)/20);
		float timeEnd=Time.time+dragTime;
		float timeStart=Time.time;
		while(Time.time<=timeEnd){
			if(isPressed){
				break;
			}
			
			float moveSp=Mathf.Lerp(sp,0,(Time.time-timeStart)/dragTime);
			
			float pos=cameraTrans.position.z;
			
			pos=pos+moveSp*Time.deltaTime;
			
			if(pos<zMin){
				cameraTrans.SetTransformPosZ(zMin);
				break;
			}else if(pos>zMax){
				cameraTrans.SetTransformPosZ(zMax);
				break;
			}else{
				cameraTrans.SetTransformPosZ(pos);
			}
			yield return null;
		}
	}
	
	IEnumerator MoveToPos(float start,float end){
		float timeEnd=Time.time+0.2f;
		float timeStart=Time.time;
		while(Time.time<=timeEnd){
			float pos=Mathf.Lerp(start,end,(Time.time-timeStart)/0.2f);
			cameraTrans.SetTransformPosZ(pos);
			yield return null;
		}
		cameraTrans.SetTransformPosZ(end);
	}
	
}
