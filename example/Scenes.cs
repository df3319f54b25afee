// The start: does the engine's part. It builds the menu (level 0) and the shop and flight (level 1) from the
// game's classes with the values a scene would give them, then plays them from commands typed one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each stepped frame lasts 0.02 s, so "wait 1.1" runs 55 frames in all. The loop steps round(1.1 /
/// 0.02) - 1 = 54 of them, and the Step at the end of Do adds the 55th. A wait shorter than half a
/// frame still steps once.
/// </summary>
public static class Scenes
{
	const float Frame = 0.02f;
	/// <summary>
	/// Game builds this many skin icons and planes, indexed 0 to 2.
	/// </summary>
	const int Skins = 3;
	/// <summary>The scene's objects by name, for tap.</summary>
	public static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject> ();
	/// <summary>
	/// The objects made by Panel, in creation order. Print lists those that are active in the
	/// hierarchy.
	/// </summary>
	static readonly List<GameObject> panels = new List<GameObject> ();
	/// <summary>
	/// The Text and Image components made by Label and Icon. Print treats any entry that is not a
	/// Text as an Image, so nothing else may go in.
	/// </summary>
	static readonly List<Behaviour> shown = new List<Behaviour> ();
	/// <summary>
	/// Game sets it and Clear resets it to null, so it is null in the menu.
	/// </summary>
	public static Controll controll;

	/// <summary>
	/// Starts in the menu, then runs one command per input line until the input ends. A failing
	/// command prints its exception message and the loop goes on.
	/// </summary>
	public static void Main ()
	{
		Load (0);
		Print ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			try {
				Do (line);
				Print ();
			} catch (Exception e) {
				Console.WriteLine ("can't do '" + line + "': " + e.Message);
			}
		}
	}

	/// <summary>
	/// Both builders are registered on every call, so a later direct Application.LoadLevel call
	/// finds them.
	/// </summary>
	public static void Load (int level)
	{
		Application.levels [0] = Menu;
		Application.levels [1] = Game;
		Application.LoadLevel (level);
	}

	/// <summary>
	/// tap OBJECT METHOD [N], down X Y, move X Y, up, key NAME, wait S.
	/// </summary>
	public static void Do (string line)
	{
		// RemoveEmptyEntries lets repeated spaces pass. An empty line gives no words, so
		// FirstOrDefault yields null and the default case throws.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault ()) {
		case "tap":
			// A button's press is a mouse press, and its click comes with the release.
			object[] args = w.Skip (3).Select (n => (object)int.Parse (n)).ToArray ();
			// Takes the first component whose type has a public method of that name. An unknown
			// object name throws from the dictionary lookup. If no component matches, target and m
			// stay null and the check below throws.
			Component target = named [w [1]].GetComponents<Component> ().FirstOrDefault (c => c.GetType ().GetMethod (w [2]) != null);
			MethodInfo m = target?.GetType ().GetMethod (w [2]);
			// Every word after the method name must parse as an int, and their count must equal
			// the method's parameter count, so "tap Shop ChangePanel 1" passes one int.
			if (m == null || m.GetParameters ().Length != args.Length) {
				throw new ArgumentException ("no " + w [2] + " with " + args.Length + " numbers on " + w [1]);
			}
			// The press is set and a frame is stepped before the call. The release is set after
			// the call, so the Step at the end of Do delivers it, and a tap therefore spans two
			// frames.
			Input.mouseDown = true;
			Application.Step (Frame);
			// DoNotWrapExceptions lets the method's own exception reach Main with its own message,
			// instead of a TargetInvocationException.
			m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
			Input.mouseUp = true;
			break;
		case "down":
		case "move":
			// The position stays after the frame, since Step clears only the presses, so "down -3
			// 0" then "move -4 -1" drags from one point to the other.
			Input.mousePosition = new Vector3 (Number (w [1]), Number (w [2]), 0);
			Input.mouseDown = w [0] == "down";
			break;
		case "up":
			Input.mouseUp = true;
			break;
		case "key":
			// The word must be a KeyCode member name; anything else makes Enum.Parse throw.
			Input.key = Enum.Parse<KeyCode> (w [1]);
			break;
		case "wait":
			for (int i = 1; i < Math.Round (Number (w [1]) / Frame); i++) {
				Application.Step (Frame);
			}
			break;
		default:
			throw new ArgumentException ("unknown command");
		}
		// Every command ends with one frame, so a press, a move or a key is seen by exactly one
		// round of Update.
		Application.Step (Frame);
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse with a dot on any machine.
	/// </summary>
	static float Number (string s) => float.Parse (s, CultureInfo.InvariantCulture);

	/// <summary>
	/// What a player sees: the panels shown, each shown text and marked image, and the plane while it flies.
	/// </summary>
	static void Print ()
	{
		// Each active panel is listed with its Animator's last trigger in parentheses, when it has
		// an Animator and a trigger was set.
		Console.WriteLine ("panels: " + string.Join (", ", panels.Where (p => p.activeInHierarchy).Select (p => p.name + (p.GetComponent<Animator> ()?.trigger != null ? " (" + p.GetComponent<Animator> ().trigger + ")" : ""))));
		foreach (Behaviour b in shown.Where (b => b.gameObject.activeInHierarchy)) {
			Console.WriteLine ("  " + b.gameObject.name + ": " + (b is Text t ? t.text : ((Image)b).sprite.name));
		}
		// Only the current plane, plane[pl], is printed, and only while the flight is on.
		if (controll != null && controll.game) {
			Vector3 p = controll.plane [controll.pl].transform.position;
			Console.WriteLine ("  plane at " + p.x.ToString ("0.0") + ", " + p.y.ToString ("0.0"));
		}
	}

	/// <summary>
	/// The position is set before the parent, and the new object has no children yet, so nothing
	/// else moves.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
	{
		GameObject g = new GameObject (name) { tag = tag };
		g.transform.position = new Vector3 (x, y, 0);
		g.transform.parent = parent?.transform;
		named [name] = g;
		return g;
	}

	/// <summary>
	/// Awake and OnEnable wait for LoadLevel, which activates the new roots after the builder
	/// returns. A panel built off stays asleep until it is shown.
	/// </summary>
	static GameObject Panel (string name, GameObject parent, bool on = true)
	{
		GameObject g = Make (name, parent);
		g.SetActive (on);
		panels.Add (g);
		return g;
	}

	static Text Label (string name, GameObject parent, string text = "")
	{
		Text t = Make (name, parent).AddComponent<Text> ();
		t.text = text;
		shown.Add (t);
		return t;
	}

	static Image Icon (string name, GameObject parent, Sprite sprite)
	{
		Image i = Make (name, parent).AddComponent<Image> ();
		i.sprite = sprite;
		shown.Add (i);
		return i;
	}

	/// <summary>
	/// A sprite carries only a name, which is what Print and the tests compare.
	/// </summary>
	static Sprite[] Sprites (params string[] names) => names.Select (n => new Sprite { name = n }).ToArray ();

	static AudioClip Clip (string name) => new AudioClip { name = name };

	/// <summary>
	/// A level piece with a box, its bottom at y + bottom, placed in the scene or kept as a prefab.
	/// </summary>
	static GameObject Block (string name, string tag, float width, float height, float bottom, bool trigger, GameObject scene = null, float x = 0, float y = 0)
	{
		// With a scene parent, the piece is placed at x, y and registered by name. Without one it
		// is a bare object kept out of named, which the callers here pass to Prefab.
		GameObject g = scene != null ? Make (name, scene, x, y, tag) : new GameObject (name) { tag = tag };
		BoxCollider2D box = g.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		// The box spans y + bottom to y + bottom + height. For ground, bottom -6 and height 2 give
		// an offset of -5, so a piece at y 0 covers -6 to -4.
		box.offset = new Vector2 (0, bottom + height / 2);
		box.isTrigger = trigger;
		return g;
	}

	static GameObject Prefab (GameObject g)
	{
		// Takes the object and its children out of the scene list, so they never wake, move or
		// collide; only copies made by Instantiate enter play.
		g.KeepAsPrefab ();
		return g;
	}

	static void Clear ()
	{
		// LoadLevel has already removed the old objects, but these lists still hold them, so each
		// builder starts here.
		named.Clear ();
		panels.Clear ();
		shown.Clear ();
		controll = null;
	}

	static void Menu ()
	{
		Clear ();
		// It is not made with Make, so it is absent from named; the tests look it up by its sound
		// tag instead.
		GameObject music = new GameObject ("music") { tag = "sound" };
		music.AddComponent<Music> ().clip = new AudioClip[0];
		music.AddComponent<AudioSource> ().clip = Clip ("theme");
		// The music object is kept as a prefab and not left in the scene, so any music object
		// found later is a copy made by Instantiate.
		Make ("MP").AddComponent<MP> ().pref = new[] { Prefab (music) };

		GameObject canvas = Make ("Menu");
		Menu menu = canvas.AddComponent<Menu> ();
		menu.buttonClick = canvas.AddComponent<AudioSource> ();
		menu.click = Clip ("click");
		GameObject main = Panel ("main", canvas);
		// The order matters. Index 2 is the loading panel that gets LoadPanel and an Animator
		// below. Start and play sit under main, so hiding main hides them too.
		menu.panels = new[] { main, Panel ("licence", canvas, false), Panel ("loading", canvas, false), Panel ("start", main), Panel ("play", main, false) };
		menu.panels [2].AddComponent<LoadPanel> ();
		menu.panels [2].AddComponent<Animator> ();
		GameObject settings = Panel ("settings", main);
		settings.AddComponent<Animator> ();
		menu.musicSprite = Sprites ("sound on", "sound off");
		menu.music = Icon ("sound switch", settings, menu.musicSprite [0]);
		Make ("propeller", main).AddComponent<Rot> ();
	}

	static void Game ()
	{
		Clear ();
		// The MainCamera tag is what Camera.main looks up.
		GameObject camera = Make ("camera", null, 0, 0, "MainCamera");
		camera.AddComponent<Camera> ().transform.position = new Vector3 (0, 0, -10);
		AudioControll sounds = Make ("AudioControll").AddComponent<AudioControll> ();
		sounds.buttonClick = sounds.gameObject.AddComponent<AudioSource> ();
		sounds.click = Clip ("click");
		sounds.sound = new[] { Clip ("pickup"), Clip ("crash"), Clip ("money") };
		sounds.loseWin = new[] { Clip ("lose") };

		GameObject canvas = Make ("Shop");
		Shop shop = canvas.AddComponent<Shop> ();
		GameObject store = Panel ("shop", canvas), game = Panel ("game", canvas, false);
		// The order is 0 skins, 1 upgrades, 2 the shop itself and 3 the flight panel. The flight
		// panel starts hidden and holds everything of the flight.
		shop.panels = new[] { Panel ("skins", store), Panel ("upgrades", store, false), store, game };
		shop.buttonSprite = Sprites ("tab on", "tab off");
		shop.button = new[] { Icon ("skins tab", store, shop.buttonSprite [0]), Icon ("upgrades tab", store, shop.buttonSprite [1]) };
		shop.svetSprite = Sprites ("chosen", "not chosen");
		shop.planes = Enumerable.Range (0, Skins).Select (i => Icon ("skin" + i, shop.panels [0], shop.svetSprite [1])).ToArray ();
		shop.Money = Label ("money", store);
		Sprite[] level = Sprites ("level", "locked", "bought");
		// Builds eight upgrade rows, skill0 to skill3 and spawn0 to spawn3, on the upgrades panel.
		// Each row has six level images, plus a buy button with a price label under it.
		foreach (string key in new[] { "skill", "spawn" }) {
			for (int i = 0; i < 4; i++) {
				Skill s = Make (key + i, shop.panels [1]).AddComponent<Skill> ();
				s.name = key + i;
				// Three entries, one per skin, as Skins is 3. The upgrade test expects skin 1 to
				// stop at level 4.
				s.max = new[] { 3, 4, 5 };
				s.buyLevel = Enumerable.Range (0, 6).Select (n => s.gameObject.AddComponent<Image> ()).ToArray ();
				s.normalSprite = level [0];
				s.closeSprite = level [1];
				s.buySprite = level [2];
				s.button = Make (key + i + " buy", s.gameObject);
				s.buyText = Label (key + i + " price", s.button);
			}
		}
		GMenu gMenu = Make ("GMenu", canvas).AddComponent<GMenu> ();
		gMenu.panel = new[] { Panel ("game menu", canvas), Panel ("pause", game, false) };

		// It sits under the hidden flight panel, so Controll wakes only when that panel is shown.
		controll = Make ("Controll", game).AddComponent<Controll> ();
		controll.skill = new int[4];
		controll.abiliti = new int[4];
		controll.speedRot = 20;
		controll.animValue = 5;
		GameObject spark = Prefab (new GameObject ("spark"));
		// Three hidden planes stand at (-3, 0) with no gravity. The tests press at that point to
		// start a throw.
		controll.plane = Enumerable.Range (0, Skins).Select (i => {
			GameObject p = Make ("plane" + i, game, -3, 0, "Player");
			p.SetActive (false);
			p.AddComponent<Rigidbody2D> ().gravityScale = 0;
			p.AddComponent<Animator> ();
			p.AddComponent<CircleCollider2D> ().radius = 1;
			p.AddComponent<BoxCollider2D> ().size = new Vector2 (1, 0.5f);
			p.AddComponent<Plane> ().effect = spark;
			return p;
		}).ToArray ();
		controll.panels = new[] { Panel ("start", game, false), Panel ("controls", game, false), Panel ("results", game, false) };
		controll.danger = Panel ("danger", game, false);
		controll.textUp = Label ("coin label", game).gameObject;
		// texUP is added while the label is still active and the label is hidden afterwards, so
		// its OnEnable writes the amount each time the label is shown.
		controll.textUp.AddComponent<texUP> ();
		controll.textUp.SetActive (false);
		controll.distText = Label ("distance", game, "0");
		controll.endMoneytext = Label ("flight money", controll.panels [2]);
		controll.allMoneyEnd = Label ("total money", controll.panels [2]);
		Text hint = Label ("hint", game);
		hint.gameObject.SetActive (false);
		hint.gameObject.AddComponent<Traning> ().text = hint;
		controll.tren = hint.gameObject;

		// The level. Each spawner follows the camera, which leads the flying plane.
		Transform player = camera.transform;
		Terra terra = Make ("Terra", game).AddComponent<Terra> ();
		// Two 20-wide ground prefabs spanning -6 to -4. Their width matches dlinaTerra 20, the
		// spacing the spawner test expects.
		terra.TerrPrefab = new[] { "ground", "hill" }.Select (n => Prefab (Block (n, "Finish", 20, 2, -6, false))).ToArray ();
		terra.curTerr = Block ("first ground", "Finish", 20, 2, -6, false, game);
		terra.dlinaTerra = 20;
		terra.rasstOtNachala = 0;
		terra.Player = player;
		ClowdSpawn clouds = Make ("ClowdSpawn", game).AddComponent<ClowdSpawn> ();
		clouds.TerrPrefab = new[] { Prefab (new GameObject ("cloud")) };
		clouds.curTerr = Make ("first cloud", game, 20, 5);
		clouds.dlinaTerra = 15;
		clouds.Player = player;
		HousSpawn houses = Make ("HousSpawn", game).AddComponent<HousSpawn> ();
		// The house is 4 high and the tower 6 (4 + 2 × 1), both standing from -4. Houses are
		// spaced 30 or 45, as prefDist gives.
		houses.TerrPrefab = new[] { "house", "tower" }.Select ((n, i) => Prefab (Block (n, "wall", 3, 4 + 2 * i, -4, false))).ToArray ();
		houses.prefDist = new float[] { 30, 45 };
		houses.curTerr = Block ("first house", "wall", 3, 4, -4, false, game, 40);
		houses.Player = player;
		ObjectSpawn objects = Make ("ObjectSpawn", game, 0, 1).AddComponent<ObjectSpawn> ();
		// Indexes 0 to 3 are coins, 4 is speed and 5 is boost. The tests pick pickups by these
		// indexes.
		string[] tags = { "money", "money", "money", "money", "speed", "boost" };
		// Each pickup is a 1 by 1 trigger centred on its position, since bottom -0.5 offsets the
		// box by 0.
		objects.TerrPrefab = tags.Select (t => Prefab (Block (t == "money" ? "coin" : t, t, 1, 1, -0.5f, true))).ToArray ();
		objects.curTerr = Block ("first coin", "money", 1, 1, -0.5f, true, game, 10);
		objects.dlinaTerra = 5;
		objects.Player = player;
		Wertushka springs = Make ("Wertushka", game).AddComponent<Wertushka> ();
		GameObject spring = new GameObject ("springboard");
		// The trigger tagged up is a child of the springboard, so Prefab on the parent takes it
		// out of the scene too, and copies carry it.
		Block ("spring", "up", 2, 1, 0, true).transform.parent = spring.transform;
		springs.TerrPrefab = new[] { Prefab (spring) };
		springs.curTerr = Make ("first springboard", game, 30, -4);
		// It is made in the scene under the first springboard, at the same point, so it moves with
		// it.
		Block ("first spring", "up", 2, 1, 0, true, springs.curTerr, 30, -4);
		springs.dlinaTerra = 20;
		springs.Player = player;
	}
}
