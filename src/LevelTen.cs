using UnityEngine;

/// <summary>
/// Numbers its levels consecutively from startLevel and initializes each one.
/// </summary>
public class LevelTen : MonoBehaviour {
	
	public LevelOne[] Ten;
	internal int startLevel=1;
	
	public void InitLevel(){
		for(int i=0;i<Ten.Length;i++){
			Ten[i].levelIndex=startLevel+i;
			Ten[i].InitLevel();
		}
	}
}
