// The game's scenes, made in code with the objects that the scripts look up, bind or instantiate, named as
// the scripts name them, and the handler each button calls. The art is blank placeholders: a sprite is a name
// and a size.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program finds a handler by the name typed in a command. Keying these tables by name lets an
/// instance copied from a prefab reach the same handler as the prefab's own button. Canvas clears
/// all three when a scene is built, so they only ever hold the current scene's handlers.
/// </summary>
public static class Scenes {
	public static readonly Dictionary<string, Action<GameObject>> clicks = new Dictionary<string, Action<GameObject>>();
	public static readonly Dictionary<string, Action<GameObject>> downs = new Dictionary<string, Action<GameObject>>();
	public static readonly Dictionary<string, Action<GameObject>> ups = new Dictionary<string, Action<GameObject>>();
	/// <summary>
	/// This is the parent of every Ui object and is reset by Canvas, so each scene builder has to
	/// call Canvas before it calls Ui, Label or Button.
	/// </summary>
	static Transform canvas;

	/// <summary>
	/// Engine.Load indexes this table directly, so loading a name that is not registered here
	/// throws KeyNotFoundException.
	/// </summary>
	public static void Register () {
		Engine.scenes["BeginScene"] = BeginScene;
		Engine.scenes["BeginScene2"] = BeginScene2;
		Engine.scenes["AboutScene"] = AboutScene;
		Engine.scenes["SetScene"] = SetScene;
		Engine.scenes["CarScene"] = CarScene;
		Engine.scenes["ShopScene"] = ShopScene;
		Engine.scenes["GameScene"] = GameScene;
	}

	static void BeginScene () {
		BeginScene s = Canvas<BeginScene>("BeginScene");
		// Canvas sits at the origin, so these y values are pixel offsets from the centre, well
		// inside the 360 that OnScreen allows either way of it.
		Button("play", "Play", 0, 150, g => s.play());
		Button("set", "Settings", 0, 50, g => s.set());
		Button("about", "About", 0, -50, g => s.about());
		Button("quit", "Quit", 0, -150, g => s.quit());
	}

	static void BeginScene2 () {
		BeginScene2 s = Canvas<BeginScene2>("BeginScene2");
		Button("car", "Cars", 0, 150, g => s.car());
		Button("shop", "Shop", 0, 50, g => s.shop());
		Button("startGame", "Start", 0, -50, g => s.startGame());
		Button("back", "Back", 0, -150, g => s.back());
	}

	static void AboutScene () {
		AboutScene s = Canvas<AboutScene>("AboutScene");
		Label("About", "Drive as far as the gas goes.", 0, 100);
		Button("back", "Back", 0, -150, g => s.back());
	}

	static void SetScene () {
		SetScene s = Canvas<SetScene>("SetScene");
		Toggles("Music1", "Music2", 100, s.music);
		Toggles("Background1", "Background2", -50, s.background);
		Button("back", "Back", 0, -250, g => s.back());
	}

	// Two toggles in a group that may be switched off: turning one on turns the other off. The first is on until
	// SetScene.Start shows what is saved.
	static void Toggles (string first, string second, float y, Action changed) {
		Toggle a = Ui(first, -200, y, typeof(Toggle)).GetComponent<Toggle>();
		Toggle b = Ui(second, 200, y, typeof(Toggle)).GetComponent<Toggle>();
		a.isOn = true;
		// Program flips isOn before it calls this handler. Clicking the first while it is on turns
		// it off and leaves the second as it was (off), so both can be off. Clicking the first
		// while it is off turns it on, and the second is then cleared.
		clicks[first] = g => { b.isOn &= !a.isOn; changed(); };
		clicks[second] = g => { a.isOn &= !b.isOn; changed(); };
	}

	static void CarScene () {
		CarScene s = Canvas<CarScene>("CarScene");
		s.cars = new Sprite[9];
		for (int n = 1; n <= 9; n++) {
			// This copy gives each lambda its own number; capturing n itself would give every
			// button the value n has after the loop, which is 10.
			int id = n;
			s.cars[n - 1] = new Sprite("car" + n, 2f, 1.2f);
			// x = 100n - 500 puts Car1 at -400 and Car9 at 400, inside the 640 half-width, and the
			// handler gets n.
			Button("Car" + n, "Car " + n, 100 * n - 500, 300, g => s.car(id));
		}
		Label("Information", string.Empty, -300, 0);
		Ui("CurrentImage", 300, 50, typeof(Image));
		// At x = 10000 this button is past the 640 half-width, so Pick can't reach it and Show
		// leaves it out, though it is still in the scene.
		Button("UseButton", "Use", 10000, 0, g => s.use());
		Label("UseText", "Not bought", 10000, 0);
		Label("SelectText", "In use", 10000, 0);
		Button("back", "Back", -500, -300, g => s.back());
	}

	// Each car button holds its price label, a currency sign first; car n costs 50 + 50n.
	static void ShopScene () {
		ShopScene s = Canvas<ShopScene>("ShopScene");
		Label("CoinText", string.Empty, 500, 320);
		for (int n = 1; n <= 9; n++) {
			int id = n;
			// The label for Car1 reads "$100" and the label for Car9 reads "$500".
			Button("Car" + n, "$" + (50 + 50 * n), 100 * n - 500, 250, g => s.car(id));
		}
		Label("Information", string.Empty, -300, 0);
		Button("BuyButton", "Buy", 10000, 0, g => s.buy());
		Label("BuyText", "Bought", 10000, 0);
		Button("back", "Back", -500, -300, g => s.back());
	}

	static void GameScene () {
		// GameScene comes first, so that its Start puts the chosen ground on the sections before GameManager lays the first.
		GameScene s = Canvas<GameScene>("GameScene");
		// With the default orthographic size of 5, OnScreen counts a world object as visible
		// within 5 × 1280 / 720 ≈ 8.89 across and 5 up or down of this camera's (0, 2).
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 2, -10);
		GameManager m = new GameObject("GameManager").AddComponent<GameManager>();

		// All the cars share this one flame prefab, and Prefab takes it out of the live objects.
		Transform flame = Engine.Prefab(Thing("Fire", 0.6f, 0.3f, true)).transform;
		m.m_carTable = new Transform[CarInformation.carInformation.Length];
		for (int i = 0; i < m.m_carTable.Length; i++) {
			// Table entry i holds the car named Car(i + 1), one for each entry of
			// CarInformation.carInformation.
			m.m_carTable[i] = Car(i + 1, flame);
		}
		m.m_mapTable = new[] { Map("Map1", "ground1-1"), Map("Map2", "ground1-2") };
		s.grounds2 = new[] { new Sprite("ground2-1", 20, 4), new Sprite("ground2-2", 20, 4) };
		m.m_coinPrefab = Engine.Prefab(Thing("Coin", 0.5f, 0.5f, true, typeof(Coin))).transform;
		m.m_gasPrefab = Engine.Prefab(Thing("Gas", 0.5f, 0.5f, true, typeof(Gas))).transform;
		GameObject obstacle = Thing("Obstacle", 0.8f, 0.8f, false, typeof(Obstacle), typeof(AudioSource));
		obstacle.GetComponent<AudioSource>().clip = new AudioClip("crash", 1);
		// The crash clip lasts one second of silence, as every AudioClip does in the stub.
		m.m_obstaclePrefab = Engine.Prefab(obstacle).transform;

		string[] hud = { "CoinText", "GasText", "SpeedText", "NitrogenText1", "NitrogenText2", "DistanceText", "ScoreText" };
		for (int i = 0; i < hud.Length; i++) {
			// The labels sit from x = -550 for CoinText in steps of 160, up to 410 for ScoreText,
			// all on the top row at y = 320.
			Label(hud[i], string.Empty, -550 + 160 * i, 320);
		}
		Ui("NitrogenImageF", 0, 280, typeof(Image));
		Held("SpeedUp", 550, -250, s.speedUpD, s.speedUpU);
		Held("ShiftDown", -550, -250, s.shiftDownD, s.shiftDownU);
		Held("Jump", 400, -250, s.jumpD, s.jumpU);
		Held("LeftRotate", -400, -250, s.leftRotateD, s.leftRotateU);
		Held("RightRotate", -250, -250, s.rightRotateD, s.rightRotateU);
		Held("Dash", 250, -250, s.dashD, s.dashU);

		s.numbers = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject number = new GameObject("Number", typeof(Number), typeof(Text));
			// Number 0 shows "GO" and the others show "1" to "3"; the string.Empty prefix turns
			// the int into its digits.
			number.GetComponent<Text>().text = i == 0 ? "GO" : string.Empty + i;
			s.numbers[i] = Engine.Prefab(number);
		}

		// The handler takes the OKButton from the object that was clicked, not from this prefab.
		// That way a copy made by Instantiate acts on its own component. OKButton is added below,
		// after the Button's own components.
		GameObject ok = Button("OK", "OK", 0, 0, g => g.GetComponent<OKButton>().ok());
		ok.AddComponent<OKButton>();
		// Ui registers no handler, so the Award card's click handler is registered separately
		// below.
		GameObject award = Ui("Award", 0, 0, typeof(Image), typeof(Button), typeof(Award));
		award.GetComponent<Image>().sprite = new Sprite("card", 1, 1);
		award.GetComponent<Award>().texture = new[] { new Sprite("nothing", 1, 1), new Sprite("coins", 1, 1), new Sprite("revive", 1, 1) };
		// okButton points at the ok prefab, which is not part of award, so Instantiate leaves this
		// reference pointing at the prefab rather than at a copy.
		award.GetComponent<Award>().okButton = Engine.Prefab(ok);
		s.award = Engine.Prefab(award);
		clicks["Award"] = g => g.GetComponent<Award>().award();

		GameObject panel = Label("ResultPanel", "Game over", 0, 0).gameObject;
		// SetParent keeps the world position by default. Canvas and panel are both at the origin,
		// so each button stays 250 below the panel's centre and travels with it when the panel is
		// copied.
		Button("again", "Again", -100, -250, g => s.again()).transform.SetParent(panel.transform);
		Button("back", "Back", 100, -250, g => s.back()).transform.SetParent(panel.transform);
		s.resultPanel = Engine.Prefab(panel);
		s.highScoreObj = Engine.Prefab(Label("HighScore", "High score", 0, 0).gameObject);
		s.highScoreTextObj = Engine.Prefab(Label("HighScoreText", string.Empty, 0, 0).gameObject);
		GameObject record = Label("BreakRecord", "New record!", 0, 0).gameObject;
		// The delay of 3 is handed to DelayAndDelete on the prefab, and Instantiate copies that
		// value into each copy.
		record.AddComponent<DelayAndDelete>().delay = 3;
		s.breakRecord = Engine.Prefab(record);

		// Neither audio source is made a prefab, so both stay live in GameScene for as long as the
		// scene lasts.
		s.backgroundMusic = new GameObject("BackgroundMusic").AddComponent<AudioSource>();
		s.backgroundMusic.loop = true;
		s.musics = new[] { new AudioClip("Music1", 120), new AudioClip("Music2", 120) };
		s.carMusic = new GameObject("CarMusic").AddComponent<AudioSource>();
		s.carMusic.clip = new AudioClip("engine", 2);
		s.carMusic.loop = true;
	}

	// A car: its box, two wheels that are bodies of their own, the roof trigger, and where the flame shows.
	static Transform Car (int n, Transform flame) {
		// The car's body is 2 by 1.2. The wheels sit 0.7 either side of its centre, and FirePos at
		// -1.1 is just past its rear edge at -1.
		GameObject car = Thing("Car" + n, 2f, 1.2f, false, typeof(Rigidbody2D));
		Car c = car.AddComponent<Car>();
		c.m_wheel1 = Part(car, Thing("Wheel1", 0.3f, 0.3f, false, typeof(Rigidbody2D), typeof(Wheel)), -0.7f, -0.75f);
		c.m_wheel2 = Part(car, Thing("Wheel2", 0.3f, 0.3f, false, typeof(Rigidbody2D), typeof(Wheel)), 0.7f, -0.75f);
		GameObject top = new GameObject("Top", typeof(Collider2D), typeof(TopOfCar));
		top.GetComponent<Collider2D>().size = new Vector2(1.2f, 0.2f);
		top.GetComponent<Collider2D>().isTrigger = true;
		Part(car, top, 0, 0.75f);
		Part(car, new GameObject("FirePos"), -1.1f, 0);
		c.m_firePrefab = flame;
		// Prefab also removes the wheels, Top and FirePos from the live objects, because it hides
		// the whole tree.
		return Engine.Prefab(car).transform;
	}

	// A section of track, tagged ground, with a coin node marker on its surface.
	static Transform Map (string name, string ground) {
		GameObject map = new GameObject(name, typeof(SpriteRenderer), typeof(Collider2D), typeof(Map));
		map.tag = "ground";
		map.GetComponent<SpriteRenderer>().sprite = new Sprite(ground, 20, 4);
		// CoinNode sits 3 above the map's centre, half a unit above the 4-high sprite's top edge
		// at 2.
		Part(map, new GameObject("CoinNode", typeof(CoinNode)), 0, 3);
		return Engine.Prefab(map).transform;
	}

	static Transform Part (GameObject whole, GameObject part, float x, float y) {
		part.transform.SetParent(whole.transform);
		// SetParent has kept the world position, so this overwrite is what leaves the part exactly
		// at (x, y) from its whole.
		part.transform.localPosition = new Vector3(x, y, 0);
		return part.transform;
	}

	// An object with a sprite of that size and a box of the same size, solid or a trigger.
	static GameObject Thing (string name, float width, float height, bool trigger, params Type[] types) {
		GameObject g = new GameObject(name, types);
		// The sprite is named after the object in lower case, so "Fire" gets the sprite "fire".
		g.AddComponent<SpriteRenderer>().sprite = new Sprite(name.ToLower(), width, height);
		// The components in types were made first, so GetComponent finds them ahead of the
		// renderer and collider added here.
		g.AddComponent<Collider2D>().isTrigger = trigger;
		return g;
	}

	static T Canvas<T> (string name) where T : MonoBehaviour {
		clicks.Clear();
		downs.Clear();
		ups.Clear();
		// The canvas has no parent and sits at the origin. A UI child's position is therefore its
		// local position, which OnScreen compares with ±640 and ±360.
		canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
		// The scene's script lives on an object of its own, not under the canvas, and it gets
		// Start in the scene's first Frame.
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Ui (string name, float x, float y, params Type[] types) {
		Type[] all = new Type[types.Length + 1];
		all[0] = typeof(RectTransform);
		types.CopyTo(all, 1);
		GameObject g = new GameObject(name, all);
		// Passing false keeps the local position from being recomputed; the next line sets it in
		// any case.
		g.transform.SetParent(canvas, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static Text Label (string name, string text, float x, float y) {
		Text t = Ui(name, x, y, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject Button (string name, string label, float x, float y, Action<GameObject> click) {
		GameObject b = Ui(name, x, y, typeof(Image), typeof(Button));
		// Because this child is named Text and its parent has a Button, Show prints it as "[name]
		// label".
		Label("Text", label, 0, 0).transform.SetParent(b.transform, false);
		// Held passes null here, so a held button can't be clicked, only pressed and let go.
		if (click != null) {
			clicks[name] = click;
		}
		return b;
	}

	// A button that acts while it is held down.
	static void Held (string name, float x, float y, Action down, Action up) {
		Button(name, name, x, y, null);
		// The object that was pressed is ignored; the scene's own handler is called.
		downs[name] = g => down();
		ups[name] = g => up();
	}
}
