/*
 * Instantiates pref[0] only when no object tagged sound exists, so scene reloads add no second
 * copy.
 */
using UnityEngine;

public class MP : MonoBehaviour {

	public GameObject[] pref;
	private GameObject mus;

	void Awake () {
		
		mus = GameObject.FindGameObjectWithTag("sound");
		if (mus == null) {
			Instantiate(pref[0]);
		}
   
	}
}
