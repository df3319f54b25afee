/*
 * Spins its object 100 degrees per second about z, independent of frame rate.
 */
using UnityEngine;

public class Rot : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		transform.Rotate (Vector3.forward * 100 * Time.deltaTime);
	}
}
