/*
 * Singleton that shows 3D models for menu previews. Each prefab is loaded from Resources on first
 * use, parented under this camera object, and the camera and UI camera are switched on. Hide calls
 * deactivate the models, and on low quality they also destroy them.
 */
using UnityEngine;

public class UI3DLoader : MonoBehaviour {
	
	public static UI3DLoader instance;
	public string[] playerPrefabPath,skatePrefabPath;
	public string uavPrefabPath,superPowerPath,characterUpgrade,uiUpdatePath;
	
	private GameObject[] players,skates;
	private GameObject uav,superPower,upgrade,uiUpdate;
	
	private Camera objCam;
	private UICamera uiCam;
	
	void Awake () {
		// A second instance logs an error and leaves the first in place.
		if(instance!=null){
			Debug.LogError("UI3DLoader !");
			return;
		}
		instance=this;
		players=new GameObject[playerPrefabPath.Length];
		skates=new GameObject[skatePrefabPath.Length];
		
		objCam=camera;
		uiCam=GetComponent<UICamera>();
	}
	
	Transform Load(ref GameObject go,string path){
		// An existing model is only reactivated and null is returned, so callers set position and
		// rotation only on first load.
		if(go!=null){
			go.SetActiveRecursively(true);
			return null;
		}
		go=Instantiate(Resources.Load(path)) as GameObject;
		go.transform.parent=transform;
		
		return go.transform;
	}
	
	void Hide(GameObject go){
		if(go!=null){
			go.SetActiveRecursively(false);
			if(QualityManager.CurrentQuality==Quality.Low){
				Destroy(go);
				go=null;
			}
			return;
		}
	}
	
	/// <summary>
	/// Enables or disables the render camera and its UI input camera together.
	/// </summary>
	void SetCamera(bool visible){
		objCam.enabled=visible;
		uiCam.enabled=visible;
	}
	
	public void LoadPlayer(int index){
		SetCamera(true);
		Transform trans=Load(ref players[index],playerPrefabPath[index]);
		
		if(trans){
			trans.localPosition=new Vector3(0,-0.64f,0.94f);
		}
		
		//upgrade
		if(QualityManager.CurrentQuality!=Quality.Low && upgrade==null){
			// The upgrade model is loaded once, outside low quality, and starts hidden until
			// ShowUpgrade.
			trans=Load(ref upgrade,characterUpgrade);
			trans.localPosition=new Vector3(0,-0.64f,0.94f);
			if(upgrade){
				upgrade.SetActiveRecursively(false);
			}
		}
	}
	
	public void ShowUpgrade(bool visible){
		if(upgrade){
			upgrade.SetActiveRecursively(visible);
		}
	}
	
	public void HidePlayer(int index){
		SetCamera(false);
		Hide(players[index]);
	}
	
	public void LoadSkate(int index){
		SetCamera(true);
		Transform trans=Load(ref skates[index],skatePrefabPath[index]);
		if(trans){
			trans.localPosition=new Vector3(-0.23f,0.39f,1.39f);
			// Odd and even skate indexes get different display angles.
			if(index%2==1){
				trans.localEulerAngles=new Vector3(316.167f, 93.378f, 50.322f);
			}else{
				trans.localEulerAngles=new Vector3(14.962f, 171.141f, 341.591f);
			}
		}
	}
	
	
	public void HideSkate(int index){
		SetCamera(false);
		Hide(skates[index]);
	}
	
	public void LoadUIUpdate(){
		// Unlike the other loaders, this method and HideUIUpdate leave the cameras as they are.
		Transform trans=Load(ref uiUpdate,uiUpdatePath);
		if(trans){
			trans.localPosition=new Vector3(-15.44f,0.15f,0);
		}
	}
	
	public void HideUIUpdate(){
		Hide(uiUpdate);
	}
	
	
	public void LoadUAV(){
		SetCamera(true);
		Transform trans=Load(ref uav,uavPrefabPath);
		if(trans){
			trans.localPosition=Vector3.zero;
		}
	}
	
	public void HideUAV(){
		SetCamera(false);
		Hide(uav);
	}
	
	public void LoadSuperPower(){
		SetCamera(true);
		Transform trans=Load(ref superPower,superPowerPath);
		if(trans){
			trans.localPosition=Vector3.zero;
		}
	}
	
	public void HideSuperPower(){
		SetCamera(false);
		Hide(superPower);
	}
	
}
