/*
 * Rotates the object in world space by drag distance divided by screen dpi.
 */
using UnityEngine;

public class DragRotation : MonoBehaviour {

	private Transform mTransform;
	public bool OnlyY=true;
	public float rotationSpeed=100f;

	void Awake () {
		mTransform=transform;
	}

	void OnDrag (Vector2 delta) {
		
		// The floor of 100 covers a dpi of zero.
		float dpi = Mathf.Max(Screen.dpi, 100f);
		
		if (NGUITools.GetActive(this)) {
			mTransform.Rotate(Vector3.up, -delta.x / dpi * rotationSpeed,Space.World);
			if(!OnlyY){
				mTransform.Rotate(Vector3.left, -delta.y / dpi * rotationSpeed,Space.World);
			}
		}
	}
}
