/*
 * Game item that, on Show, attaches a pooled shoot object. The type is random among three, but it
 * is type 0 in shoot missions or on level one. OnInvisible detaches the object and returns it to
 * the pool under its type.
 */
using UnityEngine;

public class ShootItem : GameItem {

	public ShootItemType itemType;
	private GameObject child;
	
	public void GetRandomItem(){
		int idx=0;
		if(!GameController.instance.isShootMission){
			idx=Random.Range(0,3);
		}
		if(GlobalData.IsLevelOne()){
			idx=0;
		}
		itemType=((ShootItemType)idx);
		child=GameItemManager.instance.GetShootObject(idx);
		Transform childTrans=child.transform;
		childTrans.parent=this.transform;
		childTrans.localPosition=Vector3.zero;
	}

	public override void OnInvisible () {
		base.OnInvisible();
		child.transform.parent=null;
		GameItemManager.instance.DestoryShootObject((int)itemType,child);
	}
	
	public override void Show (){
		base.Show();
		GetRandomItem();

	}
}
