/*
 * One level tile on the map. InitLevel, called after levelIndex is set, unlocks the tile when the
 * previous level has a star or it is level 1, then spawns digit models for the number and stars
 * from the saved count. Locked tiles hide their background instead, and debug builds unlock every
 * level.
 */
using UnityEngine;

public class LevelOne : MonoBehaviour {
	
	internal int levelIndex;
	public GameObject bg;
	public GameObject suo;
	GameObject[] nums;
	GameObject[] starsGo=new GameObject[3];
	
	Vector3[] starsPosition=new Vector3[]{new Vector3(-0.376f,0.051f,-0.362f),
		new Vector3(0.003f,0.051f,-0.362f),
		new Vector3(0.401f,0.051f,-0.362f)
	} ;
	Vector3 position1=new Vector3(0f,0.15f, 0.57f);
	Vector3 position21=new Vector3(-0.165f,0.15f, 0.57f);
	Vector3 position22=new Vector3(0.165f,0.15f, 0.57f);
	
	
	public void InitLevel(){
		bool isLocked=true;
		if(levelIndex>1){
			PlayerData pd=PlayerDataManager.instance.playerData;
			// levelStar is zero-based, so index levelIndex-2 is the previous level, e.g. level 5
			// reads entry 3.
			if(pd.levelStar[levelIndex-2]>0){
				isLocked=false;
			}
		}else if(levelIndex==1){
			isLocked=false;
		}
		if(Debug.isDebugBuild){
			isLocked=false;
		}
		if(isLocked){
			bg.SetActiveRecursively(false);
		}else{
			LoadNum();
			suo.SetActiveRecursively(false);
			SetStar();
		}
	}
	
	void SetStar(){
		PlayerData pd=PlayerDataManager.instance.playerData;
		int num=pd.levelStar[levelIndex-1];
		if(num==0){
			return;
		}
		GameObject star=LevelShow.instance.starPrefab;
		
		for(int i=0;i<num;i++){
			// Stars already placed are kept, so a repeat call adds only the missing ones.
			if(starsGo[i]==null){
				starsGo[i]=Instantiate(star) as GameObject;
				Transform trans=starsGo[i].transform;
				trans.parent=this.transform;
				trans.localPosition=starsPosition[i];
			}
		}
	}
	
	void LoadNum(){
		if(levelIndex>99){
			return;
		}
		
		if(levelIndex<10){
			nums=new GameObject[1];
			nums[0]=Instantiate(LevelShow.instance.numPrefab[levelIndex]) as GameObject;
			Transform trans=nums[0].transform;
			trans.parent=this.transform;
			trans.localPosition=position1;
		}else{
			nums=new GameObject[2];
			// Two digits, e.g. level 47 places prefab 4 on the left and prefab 7 on the right.
			nums[0]=Instantiate(LevelShow.instance.numPrefab[levelIndex/10]) as GameObject;
			Transform trans1=nums[0].transform;
			trans1.parent=this.transform;
			trans1.localPosition=position21;
			
			nums[1]=Instantiate(LevelShow.instance.numPrefab[levelIndex%10]) as GameObject;
			Transform trans2=nums[1].transform;
			trans2.parent=this.transform;
			trans2.localPosition=position22;
		}
	}
	
	
}
