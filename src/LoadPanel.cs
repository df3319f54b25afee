/*
 * Fires the play animation trigger each time the object is enabled.
 */
using UnityEngine;

public class LoadPanel : MonoBehaviour {

	void Start () {
	
	}
	
	void OnEnable () {
		gameObject.GetComponent<Animator>().SetTrigger("play");
	}
}
