/*
 * One upgrade row in the shop. It reads the level stored under name plus the skin index, prices
 * the next level at 150 + 150 × level and hides the buy button once max for the current skin is
 * reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skill : MonoBehaviour {

	public int plane; 
	public int skill;
	public string name;
	public GameObject button;
	public Image[] buyLevel; 
	public int[] max;
	public Sprite normalSprite; 
	public Sprite closeSprite;
	public Sprite buySprite; 
	public Text buyText; 

	void OnEnable (){
		plane = Shop.Instance.curPl;
		skill = PlayerPrefs.GetInt(name+plane.ToString(),0);
		// For example, level 2 shows a price of 150 + 300 = 450.
		buyText.text = (150+150*skill).ToString();
		StartSkin();
		if(skill >= max[plane]){
			button.SetActive(false);
		}
	
	}

	public void BuySkill(){

		if (Shop.Instance.money >= 150+150*skill) {
			GBNHZshow.Instance.Show("upgrade");
			// Money is deducted and saved through ChangeMoney before the level is raised and
			// stored.
			Shop.Instance.ChangeMoney((150+150*skill)*-1);
			skill ++;
			if(skill >= max[plane]){
				button.SetActive(false);
			}
			buyText.text = (150+150*skill).ToString();
			// Controll reads keys of the form "skill" + index + skin, so name must follow that
			// pattern for the level to affect flight.
			PlayerPrefs.SetInt(name+plane.ToString(),skill);
			ChangeSkill();
		}
	}
	private void ChangeSkill(){
		for(int i = 0; i<= skill; i++){
	
			if(i <= skill){
				buyLevel[i].sprite = buySprite;
			}
		}
		for(int i = 0; i < buyLevel.Length; i++){
			// Slots past max[plane] show the closed sprite.
			if(i>max[plane] ){
				buyLevel[i].sprite = closeSprite;
			}
		}
	}
	private void StartSkin(){
		for(int i=0; i < buyLevel.Length; i++){
			buyLevel[i].sprite = normalSprite;
			button.SetActive(true);
		}
		ChangeSkill();
	}
}
