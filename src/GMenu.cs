/*
 * In-game menu actions (pause, resume, back to menu, replay, restart and a full save wipe) play
 * the click sound, reset Time.timeScale to 1 before loading a scene and report a named event
 * string.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GMenu : MonoBehaviour
{

	public static GMenu Instance; 


	public GameObject[] panel;
	public AudioSource buttonClick; 
	public AudioClip click;
	public bool pause; 
	private Camera cam;
	public float screenAspect; 
	private float width;
	private float height;


	void Awake () {
		Instance = this;
		panel[0].SetActive(false);
	}

	public void GoToMenu(){
		Time.timeScale = 1;
		AudioControll.Instance.BClick();
		Application.LoadLevel(0);
		LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
	}

	public void Pause(){
		pause = true;
		AudioControll.Instance.BClick();
		// timeScale 0 freezes physics and every scaled timer in the scene until PauseOff or a
		// scene load sets it back to 1.
		Time.timeScale = 0;
		panel[1].SetActive(true);
		GBNHZshow.Instance.Show("pause");
		LANRIDORFlurry.Instance.pSetEventStr("Tap Pause Button");
	}

	public void PauseOff(){
		AudioControll.Instance.BClick();
		Time.timeScale = 1;
		panel[1].SetActive(false);
		LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
		// pause stays true for another 0.2 s of scaled time after resuming, because paus runs only
		// once timeScale is 1 again.
		StartCoroutine("paus");
	}
	IEnumerator paus(){
		yield return new WaitForSeconds(0.2f);
		pause = false;
	}



	public void Replay(){
		Time.timeScale = 1;
		AudioControll.Instance.BClick();
		LANRIDORFlurry.Instance.pSetEventStr("Tap Replay PW");
		Application.LoadLevel(1);
	}

	public void Restart ()
	{
		Time.timeScale = 1;
		AudioControll.Instance.BClick();
		// The rest flag makes Shop.Awake open the play panel straight away after scene 1 loads,
		// and Shop clears the flag.
		PlayerPrefs.SetInt("rest",1);
		LANRIDORFlurry.Instance.pSetEventStr("Tap Restart PW");
		Application.LoadLevel(1);
	}

	public void GetMOney(){
		Shop.Instance.ChangeMoney(9000);
	}

	public void DropSave(){
		// DeleteAll wipes money, skin, skill levels and tutorial flags together before reloading.
		PlayerPrefs.DeleteAll();
		Application.LoadLevel(1);
	}

}
