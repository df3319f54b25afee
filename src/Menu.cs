/*
 * Main menu: shows the loading panel until GBNHZinit calls LoadOff. It also toggles the license
 * and settings views, mutes click and music audio together and loads scene 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
	public static Menu Instance; 


	public AudioSource buttonClick; 
	public AudioClip click; 
	public GameObject[] panels;
	public Image music;
	public Sprite[] musicSprite;
	private bool sett; 

	void Awake(){
		panels[2].SetActive(true);
		Instance = this;
		// The listener is removed in OnDestroy, so a destroyed menu is not called back.
		GBNHZinit.AddOnLoadListener(LoadOff);
	}
	void LoadOff(bool off){
		panels[2].SetActive(false);
	}
	void OnDestroy(){
		GBNHZinit.RemoveOnLoadListener (LoadOff);
	}
	void Start () {
	}

	public void BClick(){

		buttonClick.PlayOneShot(click);


	}

	public void License(){
		BClick();	
			
		// Swaps between panels 0 and 1 depending on whether panel 1 is currently active.
		if(panels[1].active == false){
			panels[0].SetActive(false);
			panels[1].SetActive(true);
		}else{
			panels[1].SetActive(false);
			panels[0].SetActive(true);
		}
	}
	public void PlayLevel(){
		BClick();
		panels[2].SetActive(true);
		panels[3].SetActive(false);
		panels[4].SetActive(true);
	}

	public void MusicOn(){
		BClick();
		// The click volume and the saved music flag flip together. Music.Sound flips its own
		// volume separately, so the two match only if they start in the same state.
		if(buttonClick.volume == 0){
			music.sprite = musicSprite[0];
			buttonClick.volume = 1;
			PlayerPrefs.SetInt("music",1);
		}else{
			
			music.sprite = musicSprite[1];
			buttonClick.volume = 0;
			PlayerPrefs.SetInt("music",0);
		}
		FindObjectOfType<Music>().Sound();
	}
	public void Setting(){
		BClick();
		if(!sett){
			music.transform.parent.gameObject.GetComponent<Animator>().SetTrigger("open");
			sett = true;
		}else if(sett){
			music.transform.parent.gameObject.GetComponent<Animator>().SetTrigger("close");
			sett = false;
		}
	}

	public void Next(){
		StartCoroutine("StartLevel");
	}

	public IEnumerator StartLevel(){
		panels[2].SetActive(true);

		// The 1.5 s wait leaves the loading panel visible before the scene switch.
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel(1);
	}


}
