/*
 * Shop screen: switches between two panels with matching button sprites and highlights the
 * selected skin. It also keeps the coin balance, saving the skin and money to PlayerPrefs as they
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	public static Shop Instance;
	[Header("Change Panel")]
	public GameObject[] panels;
	private int curI; 
	public Image[] button; 
	public Sprite[] buttonSprite;

	[Header("Change Plane")]
	public Image[] planes; 
	public Sprite[] svetSprite; 
	private Image curPlane;
	public int curPl;

	[Header("Parametr")]
	public int money;
	public Text Money ;

	void Awake(){
		Instance = this;
		// rest is set by GMenu.Restart, so a restart skips straight to the play panel, and the
		// flag is cleared.
		if(PlayerPrefs.GetInt("rest",0) == 1){
			Play();
			PlayerPrefs.SetInt("rest",0);
		}
	}
	void Start ()
	{
		curPl = PlayerPrefs.GetInt ("skin", 0);
		curPlane = planes [curPl];
		curPlane.sprite = svetSprite [0];
		curI = 0;
		money = PlayerPrefs.GetInt ("money", 0);
		Money.text = money.ToString ();

	}

	public void ChangePanel (int i)
	{
		// curI is updated even when nothing changes, so repeated taps on the same tab do nothing.
		if (curI != i) {
			AudioControll.Instance.BClick();
			if (i == 1) {
						panels [0].SetActive (false);
						panels [1].SetActive (true);
						button [0].sprite = buttonSprite [1];
						button [1].sprite = buttonSprite [0];
			
						} else {
						panels [1].SetActive (false);
						panels [0].SetActive (true);
						button [0].sprite = buttonSprite [0];
						button [1].sprite = buttonSprite [1];
		
			}
		}
		curI = i;
	}

	public void ChangeSkin (int i)
	{
		AudioControll.Instance.BClick();
		// The previous choice goes back to svetSprite[1] before the new one gets svetSprite[0].
		curPlane.sprite = svetSprite [1];
		curPlane = planes [i];
		curPl = i;
		curPlane.sprite = svetSprite [0];
		PlayerPrefs.SetInt ("skin", i);

	}

	public void ChangeMoney (int i)
	{
		money += i;
		Money.text = money.ToString ();
		// Money is saved on every change, and purchases pass a negative amount.
		PlayerPrefs.SetInt ("money", money);
		AudioControll.Instance.Sound(2);
	}

	public void Play(){
		panels[2].SetActive(false);
		panels[3].SetActive(true);
	}


}
