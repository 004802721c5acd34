/*
 * Tests the game's small helper scripts one at a time, mostly on bare objects made with
 * Scenes.Make or Scenes.Add rather than a full hill. Each test runs the engine and reads back what
 * the stubs record: GUI labels, written PNG files, tags, logs, light and ambient values, the GL
 * clear colour and button clicks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HelperTests : GameTest
{
	[Fact]
	public void The_fps_counter_shows_the_frame_rate()
	{
		Hill();
		var fps = Find<FpsCounter>("Main Camera");
		// Resetting the count and the elapsed time starts a fresh measuring window.
		fps.frameCount = 0;
		fps.elapsed = 0f;
		for (int i = 0; i < 12; i++) Engine.Frame(0.02f);
		Assert.Contains(fps.fps2.ToString("F1"), GUI.labels);
		Engine.Frame(0.02f);
		// At 0.02 s per frame the rate is 1 / 0.02 = 50.0; the labels holding only that value
		// shows they list just the last frame's labels.
		Assert.Equal(new[] { "50.0" }, GUI.labels);
	}

	[Fact]
	public void F10_writes_six_splash_images_at_their_sizes()
	{
		// The images are written under SplashImages relative to the working directory, so it moves
		// to a fresh temporary folder, and finally puts it back for later tests.
		string dir = Directory.CreateTempSubdirectory().FullName, before = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(dir);
		try
		{
			Hill();
			Input.PressKey("f10");
			Engine.Run(0.3f);
			byte[] png = File.ReadAllBytes(Path.Combine(dir, "SplashImages", "Default-568h@2x.png"));
			Assert.Equal(6, Directory.GetFiles(Path.Combine(dir, "SplashImages"), "*.png").Length);
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
			// In a PNG, bytes 16 to 19 hold the IHDR width in big-endian order, so this image must
			// be 1136 pixels wide.
			Assert.Equal(1136, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
			// After capture, the time scale and the camera's render target must both be restored.
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(Camera.main.targetTexture);
		}
		finally { Directory.SetCurrentDirectory(before); }
	}

	[Fact]
	public void The_editor_helpers_lay_lines_and_marks_on_the_slope_and_turn_children()
	{
		Hill();
		var grass = Scenes.Make("Grass").AddComponent<PlaceGrassScript>();
		grass.linesToPlace = new[] { 2, 4 };
		grass.redLineIndex = 1;
		grass.rayMove = 50;
		grass.StartCoroutine(grass.PlaceGrass());
		var marks = Scenes.Make("Marks Tool").AddComponent<RecordCheckScript>();
		marks.maxDistance = 5;
		marks.StartCoroutine(marks.PlaceMarks());
		// Eight seconds give both coroutines time to finish.
		Engine.Run(8f);
		Assert.Equal(new[] { "grass_line_green(Clone)", "grass_line_red(Clone)" }, GameObject.FindGameObjectsWithTag("lines").Select(l => l.name));
		// GetComponentsInChildren includes the parent's own Transform, so 1 is subtracted to count
		// only the two lines.
		Assert.Equal(2, GameObject.Find("Lines").GetComponentsInChildren<Transform>().Length - 1);
		// With maxDistance 5, marks are expected at 0 and 5.
		Assert.Equal(new[] { "mark0", "mark5" }, GameObject.FindGameObjectsWithTag("marks").Select(l => l.name));
		grass.DeleteGrass();
		Assert.Empty(GameObject.FindGameObjectsWithTag("lines"));
		var turner = Scenes.Make("Turner").AddComponent<RotateChildrenScript>();
		for (int i = 0; i < 3; i++) Scenes.Make("Child", turner.transform);
		turner.RotateChildren();
		Assert.Equal("Random children Y rotation finished. 3 objects rotated.", Debug.logs.Last());
		// Skip(1) drops the parent's own Transform, and each of the three children must end with a
		// nonzero local z angle.
		Assert.All(turner.GetComponentsInChildren<Transform>().Skip(1), child => Assert.NotEqual(0f, child.localRotation.eulerAngles.z));
	}

	[Fact]
	public void The_scene_helpers_turn_dim_swap_clear_and_keep()
	{
		var light = Scenes.Make("Sun").AddComponent<Light>();
		light.intensity = 2f;
		var day = Scenes.Make("Day").AddComponent<move>();
		day.dl = light;
		var spin = Scenes.Make("Spin").AddComponent<move1>();
		materialChanger.isSummer = true;
		// Swap is made inactive so its renderer, newMat and ind are set before it is activated.
		var swap = Scenes.Make("Swap", active: false).AddComponent<materialChanger>();
		swap.GetComponent<Transform>().gameObject.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
		swap.newMat = new Material();
		swap.ind = 1;
		swap.gameObject.SetActive(true);
		GameObject winter = Scenes.Make("Winter");
		winter.AddComponent<onStartDisable>();
		Scenes.Make("Cam").AddComponent<Camera>().gameObject.AddComponent<cameraClear>();
		// The colour is set to white first, so a clear to transparent black can be seen.
		GL.clearedTo = Color.white;
		var body = Scenes.Make("Body").AddComponent<Rigidbody>();
		var check = Scenes.Add<Text>("Check");
		check.gameObject.AddComponent<checker>().rb = body;
		check.GetComponent<checker>().someBool = true;
		Scenes.Make("Kept").AddComponent<ddol>();
		Engine.Run(1f);
		// Over one second, intensity is expected to fall from 2 to 1.9 and ambient intensity to
		// 0.95, while Spin turns 20 degrees about y.
		Assert.Equal(1.9f, light.intensity, 2);
		Assert.Equal(0.95f, RenderSettings.ambientIntensity, 2);
		Assert.Equal(20f, spin.transform.rotation.eulerAngles.y, 0);
		Assert.Same(swap.newMat, swap.GetComponent<Renderer>().materials[1]);
		Assert.False(winter.activeSelf);
		Assert.Equal(new Color(0, 0, 0, 0), GL.clearedTo);
		Assert.Equal(body.velocity.y.ToString("F3"), check.text);
		// After LoadLevel(0), only the object carrying ddol remains; Sun is gone.
		Engine.LoadLevel(0);
		Assert.True(GameObject.Find("Kept"));
		Assert.False(GameObject.Find("Sun"));
	}

	[Fact]
	public void The_ui_helpers_show_late_hide_late_and_turn_quick_drags_into_clicks()
	{
		GameObject hidden = Scenes.Make("Hidden", active: false);
		var show = Scenes.Make("Show").AddComponent<delayedShow>();
		var box = Scenes.Make("Box").AddComponent<hideBox>();
		box.gameObject.AddComponent<Animator>();
		GameObject loading = Scenes.Make("Loading Screen");
		Scenes.Make("Loaded").AddComponent<loadOff>();
		show.delayedON(hidden);
		box.hide();
		Assert.False(hidden.activeSelf);
		// Loading Screen is already off before any frame has run.
		Assert.False(loading.activeSelf);
		Engine.Frame();
		// delayedON shows the object one frame later.
		Assert.True(hidden.activeSelf);
		Assert.False(box.GetComponent<Animator>().bools["isOn"]);
		Engine.Run(0.8f);
		Assert.False(box.gameObject.activeSelf);
		int clicks = 0;
		var button = Scenes.Add<Button>("Target");
		button.onClick.AddListener(() => clicks++);
		var drag = Scenes.Make("List").AddComponent<dragClickFix>();
		var data = new PointerEventData { position = new Vector2(100, 100), pointerCurrentRaycast = new RaycastResult { gameObject = button.gameObject } };
		// The first drag moves 30 pixels at once and must count as a click on Target; the second
		// starts and ends in the same place but lasts 0.3 s, and must not count, so there is one
		// click in all.
		drag.OnBeginDrag(data);
		data.position = new Vector2(130, 100);
		drag.OnEndDrag(data);
		drag.OnBeginDrag(data);
		Engine.Run(0.3f);
		drag.OnEndDrag(data);
		Assert.Equal(1, clicks);
	}
}
