/*
 * Keeps the coin and gem labels in step with the player data by filling them and subscribing on
 * enable, then unsubscribing on disable.
 */
using UnityEngine;

public class CoinGemUpdate : MonoBehaviour {

	public UILabel gemLabel;
	public UILabel coinLabel;
	
	bool hasStart=false;
	void Start(){
		Init();
		hasStart=true;
	}
	
	void OnEnable () {
		// OnEnable runs before the first Start, so Start does the first Init and this skips it to
		// avoid subscribing twice.
		if(!hasStart){
			return;
		}
		Init();
	}
	
	void Init(){
		if(coinLabel){
			coinLabel.text=PlayerDataManager.instance.CoinNum.ToString();
			PlayerDataManager.instance.onCoinChange+=OnCoinNumChange;
		}
		
		if(gemLabel){
			gemLabel.text=PlayerDataManager.instance.GemNum.ToString();
			PlayerDataManager.instance.onGemChange+=OnGemNumChange;
		}
	}
	
	void OnDisable () {
		if(coinLabel){
			PlayerDataManager.instance.onCoinChange-=OnCoinNumChange;
		}
		
		if(gemLabel){
			PlayerDataManager.instance.onGemChange-=OnGemNumChange;
		}
	}
	
	void OnCoinNumChange(int num){
		coinLabel.text=num.ToString();
	}

	
	void OnGemNumChange(int num){
		gemLabel.text=num.ToString();
	}
}
