using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	[Fact]
	public void BuySkillTakesThePriceAndSavesTheLevel ()
	{
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("money", 400);
		Skill skill = null;
		Application.levels [1] = () => {
			AudioControll sounds = new GameObject ("audio").AddComponent<AudioControll> ();
			sounds.buttonClick = sounds.gameObject.AddComponent<AudioSource> ();
			sounds.sound = new[] { new AudioClip (), new AudioClip (), new AudioClip { name = "money" } };
			Shop shop = new GameObject ("shop").AddComponent<Shop> ();
			shop.planes = new[] { shop.gameObject.AddComponent<Image> () };
			shop.svetSprite = new Sprite[2];
			shop.Money = shop.gameObject.AddComponent<Text> ();
			skill = new GameObject ("skill0").AddComponent<Skill> ();
			skill.gameObject.SetActive (false);
			skill.name = "skill0";
			skill.max = new[] { 3 };
			skill.buyLevel = new[] { new Image (), new Image (), new Image (), new Image () };
			skill.button = new GameObject ("buy");
			skill.buyText = skill.gameObject.AddComponent<Text> ();
		};
		Application.LoadLevel (1);
		Application.Step (0.02f);
		skill.gameObject.SetActive (true);
		skill.BuySkill ();
		Assert.Equal ("250", Shop.Instance.Money.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("skill00"));
		Assert.Equal ("300", skill.buyText.text);
	}
}
