// The host's part, done by hand as Unity would do it: builds each level's scene as objects (no
// scene files are written), with blank placeholders for the art that the scripts load.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>Registers the scene builder and the placeholder art with the engine stand-in.</summary>
	public static void Install()
	{
		// Level 0 builds the menu and every other level a hill, so a hill's scale and K point come
		// from the level number given here.
		Engine.SceneBuilder = level => { if (level == 0) Menu(); else Hill(level); };
		// Each texture is registered under its plain number and its two-digit form, so both
		// "kask5" and "kask05" resolve.
		foreach (string art in new[] { "komb", "kosz", "kask", "nart" })
			for (int i = 0; i <= 80; i++)
			{
				Resources.Add("Textures/" + art + i, new Texture2D(4, 4));
				Resources.Add("Textures/" + art + i.ToString("00"), new Texture2D(4, 4));
			}
		// Line prefabs get the tag "lines" and the mark prefab "marks".
		foreach (string prefab in new[] { "grass_line_red", "grass_line_green", "mark" })
			Resources.Add(prefab, new GameObject(prefab) { tag = prefab == "mark" ? "marks" : "lines" });
		// The store's price list: the ad removal and the suit packages.
		Prime31.GoogleIAB.prices["adsremove_skijump"] = "1,99 €";
		// Suit prices run from 1 to 80, the same indexes the shop items use.
		for (int i = 1; i <= 80; i++) Prime31.GoogleIAB.prices["kombinezon2015_" + i] = "1,49 €";
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; the object is
	/// switched to active only at the end.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	/// <summary>An object with component T; T's unset widget fields get child objects of their own.</summary>
	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		T c = Make(name, parent, active: active).AddComponent<T>();
		// Only public fields still null after AddComponent are filled, and only GameObject, Sprite
		// and UnityEngine component types. Fields of the game's own types, such as results.pl,
		// stay null and are set by hand. Each child is named after its field, so
		// results.pointsText becomes a child "pointsText" with a Text, and that is how lookups by
		// name find it.
		foreach (var f in typeof(T).GetFields().Where(f => f.GetValue(c) == null))
		{
			// A GameObject field gets an inactive child, so GameObject.Find misses it until the
			// script shows it.
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, Add<Image>(f.Name, c.transform, false).gameObject);
			else if (f.FieldType == typeof(Sprite)) f.SetValue(c, new Sprite());
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Namespace?.StartsWith("UnityEngine") == true)
			{
				GameObject child = Make(f.Name, c.transform);
				// A RectTransform field takes the child's own transform rather than a new
				// component.
				f.SetValue(c, f.FieldType == typeof(RectTransform) ? child.transform
					: typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(child, null));
			}
		}
		return c;
	}

	static Button Button(string name, Transform parent, Action click, bool active = true)
	{
		var b = Add<Button>(name, parent, active);
		// The lambda calls click only when the button is pressed.
		b.onClick.AddListener(() => click());
		return b;
	}

	/// <summary>Level 0: the menu with the shop, the editor, the stats and the objects kept across scenes.</summary>
	static void Menu()
	{
		// The ads and server objects are kept across scenes, so on a return to the menu the
		// existing ones are found and not made twice.
		if (!ads._this && !GameObject.Find("ads")) Add<ads>("ads");
		if (!GameObject.Find("serverObject")) Add<server>("serverObject");
		var menu = Add<starter>("StartMenu");
		var ui = menu.gameObject.AddComponent<game_ui_stuff>();
		ui.senseSlide = Add<Slider>("Sensitivity", menu.transform);
		// The level is copied into l so each button's lambda keeps its own value instead of the
		// loop variable.
		for (int level = 1; level <= 55; level++) { int l = level; Button("HillButton" + l, menu.transform, () => ui.lvlLoad(l)); }
		for (int cup = 0; cup < starter.cupNames.Length; cup++) { int c = cup; Button("CupButton" + c, menu.transform, () => ui.cupStart(c)); }
		Button("WCButton", menu.transform, ui.wcStart);
		Button("LoadWCButton", menu.transform, ui.loadWC);
		Button("FlyButton", menu.transform, ui.flyStart);
		Button("TWCButton", menu.transform, ui.twcStart);
		Button("MultiButton", menu.transform, ui.multiStart);
		Button("TutorialButton", menu.transform, ui.lvlTut);
		var g = Add<gpg>("gpg");
		g.gplusBtn.SetActive(true);
		Add<Text>("CreditsText").gameObject.AddComponent<cashText>();
		var levelText = Add<Text>("LevelText").gameObject.AddComponent<expText>();
		levelText.season = Add<Text>("Season");
		levelText.bar = Make("LevelBar").transform as RectTransform;
		Add<Text>("JumpsMade").gameObject.AddComponent<jumpsMade>();
		Add<Text>("JumpsMadeHill1").gameObject.AddComponent<jumpsMadeHill>().index = 1;
		Add<Text>("OverK").gameObject.AddComponent<overK>();
		Add<Text>("ConsWon").gameObject.AddComponent<consWon>();
		Add<Text>("CupRecord0").gameObject.AddComponent<cupRecord>().index = 0;
		Add<Text>("Title").gameObject.AddComponent<Localization>();
		Add<Toggle>("ExtraDiff").gameObject.AddComponent<extradiff>();

		// The editor: one row a jumper and a team.
		GameObject editor = Make("Editor", active: false);
		Button("EditorButton", menu.transform, () => editor.SetActive(true));
		// There are 100 rows: i 0 to 79 edit jumpers 0 to 79, and i 80 to 99 edit teams 0 to 19
		// through i % 80.
		for (int i = 0; i < 100; i++)
		{
			var row = Add<names>("Name" + i, editor.transform, false);
			row.team = i >= 80;
			row.index = i % 80;
			// The row is created inactive and switched on only once team and index are set, so the
			// startup code Unity runs on activation sees them.
			row.gameObject.SetActive(true);
		}

		// The shop: a pick button an item of each kind, the draw and the suit package.
		var suits = Add<buyInfoEnable>("BuySuits", active: false);
		Transform image = Make("Image", suits.transform).transform;
		Add<Text>("BoughtText", image);
		// OK sits under the dialog's Image and calls buy on the suit dialog.
		Button("OK", image, suits.buy);
		foreach (string b in new[] { "Cancel", "BackButton" }) Make(b, image);
		GameObject shop = Make("Shop", active: false);
		Button("ShopButton", menu.transform, () => shop.SetActive(true));
		Add<Image>("PlayerVisKomb", shop.transform);
		// There are 240 items, types 1 to 3 with indexes 1 to 80, each activated only after its
		// type and index are set.
		for (int type = 1; type <= 3; type++)
			for (int i = 1; i <= 80; i++)
			{
				var item = Add<availableCheck>("Item", shop.transform, false);
				item.type = type;
				item.index = i;
				item.gameObject.AddComponent<Outline>();
				item.gameObject.AddComponent<Button>().onClick.AddListener(item.pick);
				Add<Image>("Image", item.transform);
				// The buy button picks its item first, so the suit dialog opens on that item.
				Button("SuitBuyButton", item.transform, () => { item.pick(); suits.gameObject.SetActive(true); });
				Add<Text>("Text", item.transform.FindChild("SuitBuyButton"));
				item.gameObject.SetActive(true);
			}
		var box = Add<buyBoxEnable>("BuyBox", active: false);
		Button("BuyBoxButton", menu.transform, () => box.gameObject.SetActive(true));
		box.iconSprites = Enumerable.Range(0, 31).Select(i => new Sprite()).ToArray();
		// okBtn was filled in by Add as an inactive Image child, so the Button is added to that
		// child.
		box.okBtn.AddComponent<Button>().onClick.AddListener(box.draw);
	}

	/// <summary>Levels 1 to 55: a hill scaled by its level, its K point set to match.</summary>
	static void Hill(int level)
	{
		// The scale grows with the level: level 1 gives 0.62 and level 28 gives 1.16.
		float s = 0.6f + level * 0.02f;
		if (!GameObject.Find("serverObject")) Add<server>("serverObject");
		// The in-run at 35 degrees, then the table at 10 degrees that ends at the edge (0, 0).
		Box("slide", "Table", 0, 0, -10f, 12 * s, true);
		Box("slide", "In-run", -11.8f * s, 2.08f * s, -35f, 110 * s, true);
		// The landing slope, tagged "bula", starts just past the edge, at (1, -2).
		Box("bula", "Landing Slope", 1, -2, -36f, 500 * s, false);
		// The jump point lies at the origin, the table's end, which is the edge the take-off is
		// timed against.
		Make("Jump Point");
		// The start lies 108·s along the 110·s in-run (cos 35° ≈ 0.819, sin 35° ≈ 0.574), 1.2
		// above its face.
		Make("Start", null, -11.8f * s - 108 * s * 0.819f, 2.08f * s + 108 * s * 0.574f + 1.2f);
		Make("Lines");
		Make("Marks");
		Make("Arrow");
		Add<Text>("WindSpeed");
		Make("Shadow").AddComponent<DynamicShadowProjector.DrawTargetObject>();
		var camera = Add<Camera>("Main Camera");
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<cameraClear>();
		camera.gameObject.AddComponent<takeScreens>();
		camera.gameObject.AddComponent<FpsCounter>();

		var exp = Add<IngameExp>("Experience");
		exp.stars = Enumerable.Range(0, 3).Select(i => Add<Image>("Star" + i, exp.transform)).ToArray();
		// The star sounds are added disabled.
		foreach (Image star in exp.stars) star.gameObject.AddComponent<AudioSource>().enabled = false;

		var rs = Add<results>("Jumping Canvas");
		// At level 28 the K point is 115 × 1.16 = 133.4, which rounds to 133.
		rs.kPoint = Mathf.RoundToInt(KPoint * s);
		var ui = rs.gameObject.AddComponent<game_ui_stuff>();
		ui.jumpBarContainer = Make("JumpBarContainer", rs.transform).transform as RectTransform;
		ui.jumpBarContainer.gameObject.AddComponent<CanvasGroup>();
		ui.jumpBar = Add<Image>("JumpBar", ui.jumpBarContainer).transform as RectTransform;
		// NextButton hangs under the inactive nextBox, so it can be found only while that box is
		// shown.
		Button("NextButton", rs.nextBox.transform, () => ui.restart(false));
		Button("PauseBtn", rs.transform, () => ui.pauseGame(true));
		Add<Text>("MultiTime", rs.transform).gameObject.AddComponent<multiTime>();
		// This replaces the empty box Add made for contestFinalBox with one that carries its own
		// script.
		rs.contestFinalBox = Add<ContestFinalBox>("ContestFinalBox", rs.transform, false).gameObject;
		Transform info = Make("Info Box", rs.contestFinalBox.transform).transform;
		Add<Text>("Text (1)", Make("Image", info).transform);
		Add<Text>("Text (2)", info.FindChild("Image"));
		Button("NextHill", rs.contestFinalBox.transform, rs.nextHill);
		rs.cupFinalBox = Add<CupFinalBox>("CupFinalBox", rs.transform, false).gameObject;
		rs.wcFinalBox = Add<WCFinalBox>("WCFinalBox", rs.transform, false).gameObject;
		rs.flyFinalBox = Add<FlyFinalBox>("FlyFinalBox", rs.transform, false).gameObject;
		rs.teamFinalBox = Add<TeamFinalBox>("TeamFinalBox", rs.transform, false).gameObject;

		// Only level 28 gets the tutorial objects. Hints 0 and 1 are null, which Gestures.Update
		// skips, so just types 2 to 4 show a hint.
		if (level == 28)
		{
			GameObject tut = Make("StartBox");
			Add<Text>("StartText", tut.transform);
			foreach (string n in new[] { "touchLeft", "touchRight", "swipeDown", "swipeUp", "StartBG" }) Make(n, tut.transform);
			Make("AccBar", Make("AccBarBG", tut.transform).transform);
			Add<Text>("AccText", tut.transform);
			Add<Gestures>("Gestures").hints = new[] { null, null, Make("GestureTap"), Make("GestureSwipe"), Make("GestureLand") };
		}

		// The jumper, its bones and colliders, and the renderers of its outfit.
		GameObject jumper = Make("Ski Jumper");
		var body = jumper.AddComponent<Rigidbody>();
		// The body starts kinematic, so physics does not move the jumper before the jump begins.
		body.isKinematic = true;
		body.mass = 60f;
		jumper.AddComponent<AudioSource>();
		// Skis End sits 0.3 ahead of the jumper; the landing logic casts rays down from it.
		Make("Skis End", jumper.transform, 0.3f);
		Transform hips = Make("ORG-hips", Make("root", Make("rig", Add<Animator>("Ski Jumper Anim", jumper.transform).transform).transform).transform).transform;
		hips.gameObject.AddComponent<BoxCollider>().enabled = false;
		Transform spine = Make("ORG-spine", hips).transform;
		spine.gameObject.AddComponent<BoxCollider>().enabled = false;
		Transform chest = Make("ORG-chest", spine).transform;
		Make("ORG-head", Make("ORG-neck", chest).transform).AddComponent<SphereCollider>().enabled = false;
		foreach (string side in new[] { "L", "R" })
		{
			Transform arm = Limb("ORG-upper_arm." + side, Make("ORG-shoulder." + side, chest).transform);
			Limb("ORG-forearm." + side, arm);
			Transform shin = Limb("ORG-shin." + side, Limb("ORG-thigh." + side, hips));
			Make("ski." + side, Make("ORG-toe." + side, Make("ORG-foot." + side, shin).transform).transform);
		}
		// The body renderer gets two materials and the helmet and each ski get one.
		foreach (var (n, count) in new[] { ("cialo", 2), ("kask", 1), ("Left Ski", 1), ("Right Ski", 1) })
			Make(n, jumper.transform).AddComponent<Renderer>().materials = Enumerable.Range(0, count).Select(i => new Material()).ToArray();
		var pl = jumper.AddComponent<player>();
		pl.jumpLiftForce = 12000f;
		// The last line sits at (400s, -300s), far down the landing slope.
		pl.ll = Make("Last Line", null, 400 * s, -300 * s).transform;
		rs.pl = pl;
	}

	/// <summary>The K point of the hill at scale 1: where a well-timed jump lands.</summary>
	public const float KPoint = 115f;

	static Transform Limb(string name, Transform parent)
	{
		GameObject limb = Make(name, parent);
		limb.AddComponent<CapsuleCollider>().enabled = false;
		return limb.transform;
	}

	/// <summary>A slope whose top face starts (in-run: ends) at x, y, turned by angle.</summary>
	static void Box(string tag, string name, float x, float y, float angle, float length, bool endsThere)
	{
		// The box is 40 thick. Its centre is moved half its length along the slope and 20 down, so
		// one end of its top face lies at (x, y): the far end when endsThere, the near end
		// otherwise.
		GameObject go = Make(name);
		go.tag = tag;
		go.transform.rotation = Quaternion.Euler(0, 0, angle);
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(length, 40, 20);
		go.transform.position = new Vector3(x, y, 0) + go.transform.rotation * new Vector3(endsThere ? -length / 2 : length / 2, -20, 0);
	}
}
