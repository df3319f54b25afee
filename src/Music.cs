/*
 * Starts its AudioSource on Start and keeps the object across scene loads. Sound switches that
 * source between volume 0 and 1.
 */
using UnityEngine;


public class Music : MonoBehaviour
{

	public AudioClip[] clip;
	public static Music Instance;
	void Start ()
	{
		Instance = this;
		gameObject.GetComponent<AudioSource> ().Play ();
		DontDestroyOnLoad (gameObject);
	
	}

	public void Sound ()
	{
		if (gameObject.GetComponent<AudioSource> ().volume == 0) {

			gameObject.GetComponent<AudioSource> ().volume = 1;
		} else {

			gameObject.GetComponent<AudioSource> ().volume = 0;
		}
	}
}
