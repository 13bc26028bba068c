/*
 * Plays the shared button click sound on click, if an audio manager exists.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {
	
	void OnClick () {
		if(AudioManager.Instance){
			AudioManager.Instance.ButtonClick();
		}
	}
}
