/*
 * Plays the game through Scenes.Do, the same commands the console takes, and checks what a player
 * would see: whether named objects are active, label texts, sprite names, Animator triggers,
 * PlayerPrefs values and fields of Controll. The helpers look objects up in Scenes.named, so each
 * test depends on the names and prefab array indexes the example's builders use. Fly brings a
 * scene to the start of a flight. Hit drops a copy of a level piece onto the plane so that one
 * frame of physics reports the contact. Timings are counted in 0.02 s frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test loads a scene with the example's builders and plays it as a player would, through the
/// stand-in's frame loop. The engine's state is static, so they run one after another, each from
/// PlayerPrefs.DeleteAll and a fresh scene load.
/// </summary>
public class GameTests
{
	public GameTests ()
	{
		// Static state outlives a test. The pause and the hints set the time scale to 0. The music
		// object survives scene loads, as the first test shows, so it is removed here and each
		// test starts without one.
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		GameObject music = GameObject.FindGameObjectWithTag ("sound");
		if (music != null) {
			Object.Destroy (music);
		}
	}

	/// <summary>
	/// Unlike Main, this catches nothing, so a failing command fails the test.
	/// </summary>
	static void Do (params string[] lines)
	{
		foreach (string line in lines) {
			Scenes.Do (line);
		}
	}

	/// <summary>
	/// Clear empties named on each load, so only objects of the current scene are found; any other
	/// name throws.
	/// </summary>
	static GameObject Find (string name) => Scenes.named [name];
	static bool Shown (string name) => Find (name).activeInHierarchy;
	static string Text (string name) => Find (name).GetComponent<Text> ().text;
	static string Sprite (string name) => Find (name).GetComponent<Image> ().sprite.name;
	static Transform Plane () => Scenes.controll.plane [Scenes.controll.pl].transform;
	static GameObject[] Pickups () => Find ("ObjectSpawn").GetComponent<ObjectSpawn> ().TerrPrefab;

	/// <summary>The shop, then a throw from where the plane stands, up to the start of the flight.</summary>
	static Controll Fly ()
	{
		PlayerPrefs.SetInt ("ct", 2);
		Scenes.Load (1);
		// The press at -3, 0 is where the planes stand. The wait of 1.1 s is 55 frames.
		Do ("tap Shop Play", "down -3 0", "up", "wait 1.1");
		return Scenes.controll;
	}

	/// <summary>Puts a copy of the prefab where the plane is, dy higher, and lets a frame pass.</summary>
	static GameObject Hit (GameObject prefab, float dy = 0)
	{
		// Instantiate wakes the copy at once, and the next frame's physics sees it overlapping the
		// plane.
		GameObject g = (GameObject)Object.Instantiate (prefab, Plane ().position + new Vector3 (0, dy, 0), Quaternion.identity);
		Do ("wait 0.02");
		return g;
	}

	[Fact]
	public void MenuHidesTheLoadingPanelAndKeepsOneMusic ()
	{
		Scenes.Load (0);
		Assert.False (Shown ("loading"));
		// One frame runs before Music.Instance is read.
		Do ("wait 0.02");
		GameObject music = Music.Instance.gameObject;
		// Scenes.Load has registered both builders, so the level can be loaded directly.
		Application.LoadLevel (1);
		Do ("tap GMenu GoToMenu");
		Assert.True (Shown ("main"));
		// After two loads, the same music object is still the one found by the sound tag.
		Assert.Same (music, GameObject.FindGameObjectWithTag ("sound"));
		Assert.Same (music, Music.Instance.gameObject);
	}

	[Fact]
	public void LicenceSettingsAndLoadingAnimation ()
	{
		Scenes.Load (0);
		Do ("tap Menu License");
		Assert.True (Shown ("licence"));
		Assert.False (Shown ("main"));
		Do ("tap Menu License");
		Assert.False (Shown ("licence"));
		Assert.True (Shown ("main"));
		Animator settings = Find ("settings").GetComponent<Animator> ();
		Do ("tap Menu Setting");
		Assert.Equal ("open", settings.trigger);
		Do ("tap Menu Setting");
		Assert.Equal ("close", settings.trigger);
		Animator loading = Find ("loading").GetComponent<Animator> ();
		Assert.Equal ("play", loading.trigger);
		// The trigger already reads play, so it is cleared to prove that PlayLevel sets it again.
		loading.trigger = null;
		Do ("tap Menu PlayLevel");
		Assert.Equal ("play", loading.trigger);
		Assert.True (Shown ("play"));
		Assert.False (Shown ("start"));
	}

	[Fact]
	public void SoundSwitchMutesTheMenuTheMusicAndTheGame ()
	{
		Scenes.Load (0);
		Do ("wait 0.02");
		AudioSource button = Find ("Menu").GetComponent<AudioSource> ();
		AudioSource music = Music.Instance.gameObject.GetComponent<AudioSource> ();
		Do ("tap Menu MusicOn");
		Assert.Equal ((0f, 0f, 0, "sound off"), (button.volume, music.volume, PlayerPrefs.GetInt ("music"), Sprite ("sound switch")));
		Do ("tap Menu MusicOn");
		Assert.Equal ((1f, 1f, 1, "sound on"), (button.volume, music.volume, PlayerPrefs.GetInt ("music"), Sprite ("sound switch")));
		// The sound is muted again before the game loads, and the game's AudioControll takes the
		// saved 0 on Awake.
		Do ("tap Menu MusicOn");
		Application.LoadLevel (1);
		Assert.Equal (0, Find ("AudioControll").GetComponent<AudioSource> ().volume);
	}

	[Fact]
	public void NextLoadsTheShopAfterOneAndAHalfSeconds ()
	{
		Scenes.Load (0);
		// When the wait ends, 71 frames (1.42 s) have passed since Next was called: the release
		// frame of its tap plus 70 more. The next 0.1 s brings this to 1.52 s.
		Do ("tap Menu PlayLevel", "tap Menu Next", "wait 1.4");
		Assert.True (Shown ("main"));
		Do ("wait 0.1");
		Assert.True (Shown ("shop"));
	}

	[Fact]
	public void ShopTabsAndTheChosenSkinFlies ()
	{
		Scenes.Load (1);
		Do ("tap Shop ChangePanel 1");
		Assert.True (Shown ("upgrades"));
		Assert.False (Shown ("skins"));
		Assert.Equal (("tab off", "tab on"), (Sprite ("skins tab"), Sprite ("upgrades tab")));
		Do ("tap Shop ChangePanel 0");
		Assert.True (Shown ("skins"));
		Assert.False (Shown ("upgrades"));
		Do ("tap Shop ChangeSkin 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("skin"));
		Assert.Equal (("not chosen", "chosen"), (Sprite ("skin0"), Sprite ("skin1")));
		Do ("tap Shop Play");
		Assert.True (Shown ("plane1"));
		Assert.False (Shown ("plane0"));
	}

	[Fact]
	public void UpgradesCostMoreEachLevelUpToTheSkinsCap ()
	{
		// With 1100 to spend and skin 1 chosen, spawn0 at level 3 is one step from the cap of 4,
		// so one buy hides its button.
		PlayerPrefs.SetInt ("money", 1100);
		PlayerPrefs.SetInt ("skin", 1);
		PlayerPrefs.SetInt ("spawn01", 3);
		Scenes.Load (1);
		Do ("tap Shop ChangePanel 1", "tap spawn0 BuySkill");
		Assert.Equal (4, PlayerPrefs.GetInt ("spawn01"));
		Assert.False (Shown ("spawn0 buy"));
		Do ("tap skill0 BuySkill", "tap skill0 BuySkill");
		// The three buys cost 1050 and leave 50, which is below the price of 450 that the label
		// now shows, so the third tap changes nothing.
		Assert.Equal (("50", 50, 2), (Text ("money"), PlayerPrefs.GetInt ("money"), PlayerPrefs.GetInt ("skill01")));
		Assert.Equal ("450", Text ("skill0 price"));
		Do ("tap skill0 BuySkill");
		Assert.Equal (("50", 50, 2), (Text ("money"), PlayerPrefs.GetInt ("money"), PlayerPrefs.GetInt ("skill01")));
		Assert.True (Shown ("skill0 buy"));
	}

	[Fact]
	public void DraggingThePlaneAndLettingGoThrowsIt ()
	{
		PlayerPrefs.SetInt ("ct", 2);
		Scenes.Load (1);
		// Pressing at 3, 3 misses the plane, so nothing is thrown and the controls stay hidden.
		Do ("tap Shop Play", "down 3 3", "up", "wait 1.1");
		Assert.False (Shown ("controls"));
		Do ("down -3 0", "move -4 -1");
		Transform plane = Plane ();
		Assert.Equal ((-4f, -1f), (plane.position.x, plane.position.y));
		// The plane moves off only after the release, and the controls appear between 0.5 and 1.1
		// s after it.
		Do ("up", "wait 0.5");
		Assert.True (plane.position.x > -2);
		Assert.False (Shown ("controls"));
		Do ("wait 0.6");
		Assert.True (Shown ("controls"));
		float x = plane.position.x;
		Do ("wait 1");
		Assert.True (plane.position.x > x + 4);
	}

	[Fact]
	public void SteeringTiltAndCeiling ()
	{
		Controll c = Fly ();
		Transform plane = Plane ();
		// A plane placed at 200 is held at 110 after one frame.
		plane.position = new Vector3 (plane.position.x, 200, 0);
		Do ("wait 0.02");
		Assert.Equal (110, plane.position.y);
		float speed = c.speed;
		Do ("tap Controll UpOn", "wait 0.5", "tap Controll UpOff");
		Assert.True (c.zz > 0);
		Assert.True (c.speed < speed);
		// The distance counts one step per 5 units from the start at x -3, so a plane at x 12
		// shows 3.
		Assert.Equal (Mathf.RoundToInt ((plane.position.x + 3) / 5).ToString (), Text ("distance"));
		// A long climb shows the danger panel while the flight goes on. Diving clears it. After a
		// further climb, the flight ends between 4.5 and 5.5 s into the wait.
		Do ("tap Controll UpOn", "wait 1.6", "tap Controll UpOff", "wait 4.5");
		Assert.True (Shown ("danger"));
		Assert.True (c.game);
		Do ("tap Controll DownOn", "wait 0.3", "tap Controll DownOff");
		Assert.False (Shown ("danger"));
		Do ("tap Controll UpOn", "wait 0.3", "tap Controll UpOff", "wait 4.5");
		Assert.True (c.game);
		Do ("wait 1");
		Assert.False (c.game);
		Assert.False (Shown ("controls"));
	}

	[Fact]
	public void PickupsPaySpeedUpBoostAndLaunch ()
	{
		// With these upgrades saved, the first coin pays 7 and shows +7 on the coin label.
		PlayerPrefs.SetInt ("spawn00", 2);
		PlayerPrefs.SetInt ("spawn30", 2);
		PlayerPrefs.SetInt ("gur", 1);
		Controll c = Fly ();
		GameObject coin = Hit (Pickups () [3]);
		Assert.Equal ((7, "+7"), (c.levelMoney, Text ("coin label")));
		Assert.False (coin.activeInHierarchy);
		float speed = c.speed;
		Hit (Pickups () [4]);
		// A speed pickup raises the speed by a fifth, compared to three decimals.
		Assert.Equal (speed * 1.2f, c.speed, 3);
		// From 14, a fifth more would be 16.8, but the speed ends at 15.
		c.speed = 14;
		Hit (Pickups () [4]);
		Assert.Equal (15, c.speed);
		// After the boost, the next coin pays 12, taking the flight's money from 7 to 19.
		Hit (Pickups () [5]);
		Hit (Pickups () [3]);
		Assert.Equal ((19, "+12"), (c.levelMoney, Text ("coin label")));
		// The springboard copy is gone after the contact and the flight pauses, then resumes
		// within 1.1 s.
		GameObject spring = Hit (Find ("Wertushka").GetComponent<Wertushka> ().TerrPrefab [0]);
		Assert.False (spring.activeInHierarchy);
		Assert.False (c.game);
		Do ("wait 1.1");
		Assert.True (c.game);
	}

	[Fact]
	public void CrashEndsTheFlightOnceAndTheResultsCountUp ()
	{
		PlayerPrefs.SetInt ("money", 100);
		Controll c = Fly ();
		Hit (Pickups () [3]);
		Hit (Find ("HousSpawn").GetComponent<HousSpawn> ().TerrPrefab [0]);
		Assert.False (c.game);
		Assert.False (Shown ("controls"));
		int money = c.levelMoney;
		// The crash adds the distance on top of the 5 the coin paid.
		Assert.Equal (5 + c.dist, money);
		// Ground placed 5 higher spans the plane's y - 1 to y + 1, so the plane touches it. The
		// money is unchanged because the flight has already ended.
		Hit (Find ("Terra").GetComponent<Terra> ().TerrPrefab [0], 5);
		Assert.Equal (money, c.levelMoney);
		Do ("wait 2");
		Assert.True (Shown ("results"));
		// By 2 s the total is saved, and a second later both labels show their final amounts.
		Assert.Equal (100 + money, PlayerPrefs.GetInt ("money"));
		Do ("wait 1");
		Assert.Equal ((money.ToString (), (100 + money).ToString ()), (Text ("flight money"), Text ("total money")));
	}

	[Fact]
	public void PauseRestartReplayAndBackToTheMenu ()
	{
		PlayerPrefs.SetInt ("ct", 2);
		Scenes.Load (1);
		Do ("tap Shop Play", "tap GMenu Pause");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Shown ("pause"));
		Do ("tap GMenu PauseOff");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Shown ("pause"));
		Do ("tap GMenu Pause", "tap GMenu Restart");
		Assert.Equal (1, Time.timeScale);
		Assert.True (Shown ("game"));
		Assert.False (Shown ("shop"));
		Do ("tap GMenu Replay");
		Assert.True (Shown ("shop"));
		Assert.False (Shown ("game"));
		Do ("tap GMenu GoToMenu");
		Assert.True (Shown ("main"));
	}

	[Fact]
	public void GetMoneyAddsNineThousandAndDropSaveClearsIt ()
	{
		Scenes.Load (1);
		Do ("tap GMenu GetMOney");
		Assert.Equal (("9000", 9000), (Text ("money"), PlayerPrefs.GetInt ("money")));
		Do ("tap GMenu DropSave");
		Assert.Equal (("0", 0), (Text ("money"), PlayerPrefs.GetInt ("money")));
	}

	[Fact]
	public void EachSpawnerLaysTheLevelAheadAtItsOwnSpacing ()
	{
		Fly ();
		Transform plane = Plane ();
		// At y 50, the plane starts far above every house and the ground. The loop then runs 400
		// frames, 8 s.
		plane.position = new Vector3 (plane.position.x, 50, 0);
		MonoBehaviour[] spawners = { Find ("Terra").GetComponent<Terra> (), Find ("ClowdSpawn").GetComponent<ClowdSpawn> (), Find ("HousSpawn").GetComponent<HousSpawn> (), Find ("ObjectSpawn").GetComponent<ObjectSpawn> (), Find ("Wertushka").GetComponent<Wertushka> () };
		Func<MonoBehaviour, string, object> field = (s, name) => s.GetType ().GetField (name).GetValue (s);
		Func<MonoBehaviour, float> last = s => ((GameObject)field (s, "curTerr")).transform.position.x;
		Dictionary<MonoBehaviour, float> before = new Dictionary<MonoBehaviour, float> ();
		HashSet<MonoBehaviour> laid = new HashSet<MonoBehaviour> ();
		Array.ForEach (spawners, s => before [s] = last (s));
		for (int i = 0; i < 400; i++) {
			Do ("wait 0.02");
			foreach (MonoBehaviour s in spawners) {
				if (last (s) != before [s]) {
					float gap = last (s) - before [s];
					// Each new piece must lie exactly one spacing past the last, dlinaTerra or,
					// for houses, one of prefDist, and ahead of the plane.
					Assert.Contains (gap, s is HousSpawn h ? h.prefDist : new[] { (float)field (s, "dlinaTerra") });
					Assert.True (last (s) > plane.position.x);
					before [s] = last (s);
					laid.Add (s);
				}
			}
		}
		// Every one of the five spawners laid at least one piece within the 8 s.
		Assert.Equal (spawners.Length, laid.Count);
	}

	[Fact]
	public void HintsShowOnceEachAndFreezeTimeUntilATap ()
	{
		Scenes.Load (1);
		Do ("tap Shop Play");
		// The first hint shows as soon as the flight panel opens, and it stops time.
		Assert.Equal ((true, "Tap and hold the plane to throw.", 0f), (Shown ("hint"), Text ("hint"), Time.timeScale));
		// Pressing on the plane hides the hint and restores the time scale.
		Do ("down -3 0");
		Assert.Equal ((false, 1f), (Shown ("hint"), Time.timeScale));
		Do ("up", "wait 1.1");
		Assert.Equal ((true, "Tap the button to control the plane.", 0f), (Shown ("hint"), Text ("hint"), Time.timeScale));
		float x = Plane ().position.x;
		Do ("wait 1");
		// With the time scale at 0, Step's frames have zero length, so the plane stays put while
		// the second hint shows.
		Assert.Equal (x, Plane ().position.x);
		Do ("tap Controll DownOff");
		Assert.False (Shown ("hint"));
		// The first boost brings a hint starting with Wow!, and the second brings none.
		Hit (Pickups () [5]);
		Assert.StartsWith ("Wow!", Text ("hint"));
		Assert.True (Shown ("hint"));
		Do ("tap Controll DownOff");
		Hit (Pickups () [5]);
		Assert.False (Shown ("hint"));
		// A restart doesn't bring a hint back.
		Do ("tap GMenu Restart");
		Assert.False (Shown ("hint"));
	}

	[Fact]
	public void PropellerTurnsAHundredDegreesASecond ()
	{
		Scenes.Load (0);
		Do ("wait 0.5");
		Quaternion r = Find ("propeller").transform.rotation;
		// Half a second is 25 frames. The angle about z, 2·atan2(z, w) in degrees, is 50 to one
		// decimal, which is 100 degrees a second.
		Assert.Equal (50, 2 * Math.Atan2 (r.z, r.w) * 180 / Math.PI, 1);
	}
}
