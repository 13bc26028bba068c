using UnityEngine;
using System.Collections;

public class LevelShow : MonoBehaviour {
	
	public static LevelShow instance;
	public int totalLevels;
	public Transform selectParticles;
	public LevelTen[] levelTens;
	public GameObject[] numPrefab;
	public GameObject starPrefab;
	
	/// <summary>
	/// Waits one frame so the other components are set up before the levels read player data.
	/// </summary>
	IEnumerator Start(){
		instance=this;
		yield return null;
		InitLevels();
	}
	
	/// <summary>
	/// Each group gets nine levels, so group i starts at 1+9i; a null group stops setup and skips
	/// SetEffect.
	/// </summary>
	void InitLevels(){
		int startLevel=1;
		for(int i=0;i<levelTens.Length;i++){
			if(levelTens[i]==null){
				return;
			}
			levelTens[i].startLevel=startLevel;
			levelTens[i].InitLevel();
			startLevel+=9;
		}
		SetEffect();
	}
	
	/// <summary>
	/// Finds the group and slot of nextLevel, at most the map's last level, with nine per group,
	/// e.g. level 12 gives group 1, slot 2.
	/// </summary>
	void SetEffect(){
		int nextLevel=Mathf.Min(totalLevels,PlayerDataManager.instance.playerData.nextLevel);
		int hundred=(nextLevel-1)/9;
		int ten=nextLevel-hundred*9-1;
		selectParticles.parent=levelTens[hundred].Ten[ten].transform;
		selectParticles.localPosition=new Vector3(-0.1f,0.1634f,0.3525f);
		
	}
}
