/*
 * Cooldown base: Init starts it and CheckCD advances it, filling the sprite down or, with add, up,
 * and firing onCDEnd on each check after the end time.
 */
using UnityEngine;

public class CDBase : MonoBehaviour {

	public UISprite cdSprite;
	
	protected float endBoostCDTime;
	float duration;
	
	public delegate void VoidDelegate();
	public VoidDelegate onCDEnd;
	
	bool isAdd;
	
	public virtual void Init(float cdLength, bool add=false){
		isAdd=add;
		if(add){
			cdSprite.fillAmount=0;
		}else{
			cdSprite.fillAmount=1;
		}
		duration=cdLength;
		endBoostCDTime=Time.time+cdLength;
	}
	
	public virtual bool CheckCD(){
		if(Time.time>endBoostCDTime){
			if(onCDEnd!=null){
				onCDEnd();
			}
			return true;
		}
		float cdF=0;
		if(isAdd){
			// Elapsed fraction, e.g. 2 s left of an 8 s cooldown gives 0.75.
			cdF=1-(endBoostCDTime-Time.time)/duration;
		}else{
			cdF=(endBoostCDTime-Time.time)/duration;
		}
		cdSprite.fillAmount=cdF;
		return false;
	}
}
