using UnityEngine;

public class TestNull : MonoBehaviour {

	private GameObject go;

	// Use this for initialization
	void Start () {
		go=gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// Compares a cached GameObject with null ten thousand times per frame; ii is never read.
		int ii=0;
		for (int i = 0; i < 10000; i++) {
			if(go==null){
				ii=1;
			}
		}
	}
}
