/*
 * Watches the player approaching this object. When the player enters a 2-unit-wide lane around its
 * x, it enables the game window's click and marks itself as the target, if the pet has any left.
 * When the player leaves the lane with a pet present, it clears both, and disabling the object
 * also removes the target.
 */
using UnityEngine;

public class ShowTarget : MonoBehaviour {

	private Transform target;
	private Transform mTransform;
	private bool isShowFace=false;
	private float myZPos=0;
	private float xOffset=1f;
	private float myXPosMin=-1f;
	private float myXPosMax=1f;
	private Vector3 targetPosition;

	private Pet pet;

	void Awake () {
		mTransform=transform;
	}

	void OnDisable(){
		SceneObjectsManager.instance.RemoveTarget();
	}

	// Use this for initialization
	void Start () {
		target=GameController.instance.player;
		pet=GameController.instance.playerController.pet;

		float xPos=mTransform.position.x;
		myXPosMax=xPos+xOffset;
		myXPosMin=xPos-xOffset;
		myZPos=mTransform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		targetPosition=target.position;

		// Acts only while the player is behind this object by less than 30 units.
		if(targetPosition.z+30 <myZPos || targetPosition.z >=myZPos){
			return;
		}

		if(!isShowFace && (targetPosition.x<myXPosMax && targetPosition.x>myXPosMin)){
			isShowFace=true;
			if(pet && pet.numHave>0){
				UIManager.instance.gameWin.SetClick(true);
				SceneObjectsManager.instance.SetOnTarget(mTransform);
			}
		}else if(isShowFace){
			if(targetPosition.x>=myXPosMax || targetPosition.x<=myXPosMin){
				isShowFace=false;
				if(pet){
					UIManager.instance.gameWin.SetClick(false);
					SceneObjectsManager.instance.RemoveTarget();
				}
			}
		}
	}
}
