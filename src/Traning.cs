/*
 * Tutorial overlay: when enabled it pauses time and shows a hint chosen by ct and gur. The next
 * click resumes time and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Traning : MonoBehaviour {

	public Text text; 
	public int count;

	void OnEnable () {
		count = PlayerPrefs.GetInt("ct",0);
		if(PlayerPrefs.GetInt("gur",0) == 0){
		TrainingHint();
		}else{
			BoostHint();
		}
		Time.timeScale = 0;

	}
	void Update(){
		if (Input.GetMouseButtonDown(0)) {
			Time.timeScale = 1;
			gameObject.SetActive(false);
		}
	}

	void TrainingHint(){
		// ct moves from 0 to 1 to 2. Controll shows this overlay at start when ct is 0, and
		// StartFly shows it when ct is 1.
		if (count == 0) {
			text.text = "Tap and hold the plane to throw.";
			PlayerPrefs.SetInt ("ct", 1);
		} else {
			text.text = "Tap the button to control the plane.";
			PlayerPrefs.SetInt ("ct", 2);

		}
	}

	void BoostHint(){
		text.text = "Wow! Stars would give you even more points now! Collect it quickly!";
			PlayerPrefs.GetInt("gur",2);
	}

}
