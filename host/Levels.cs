// The host's levels: each builds in code the objects a scene of the app would hold, with the
// fields its scripts read, then lets them wake as Unity does once a scene is loaded.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class Levels
{
	/// <summary>
	/// The command-line words after the level name; Program.Main sets it before the first Build,
	/// and AccountRun reads a user name and password from its first two.
	/// </summary>
	public static string[] Args;

	/// <summary>
	/// Program.Main gives this to Engine.LevelLoader; the number becomes the key Build matches, so
	/// level 3 is built from "3".
	/// </summary>
	public static void Load(int level) { Build(level.ToString()); }

	public static void Build(string start)
	{
		// Every way out of this method, the throwing default included, ends the level begun here.
		Engine.BeginLevel();
		// "3" and "4" build the same cinema; "playtest" builds it with the Test driver and with
		// the screen and control panel shown.
		switch (start)
		{
			case "0": Update(); break;
			case "1": Settings(); break;
			case "2": Entry(); break;
			case "3": case "4": Cinema(false); break;
			case "playtest": Cinema(true); break;
			case "oem": Oem(); break;
			case "demos": Demos(); break;
			case "movies": Obj("testcase").AddComponent<testcase>(); break;
			case "account": Obj("Account").AddComponent<AccountRun>(); break;
			default: Engine.EndLevel(); throw new System.ArgumentException("unknown start " + start);
		}
		int n;
		// Only numeric keys set loadedLevel, so "oem" or "account" keep the number of the level
		// before; it is set ahead of EndLevel.
		if (int.TryParse(start, out n)) Application.loadedLevel = n;
		Engine.EndLevel();
		System.Console.WriteLine("level " + start + " loaded");
	}

	/// <summary>
	/// Every object the levels build comes from here; x, y and z are local to a given parent, and
	/// active false hides the object and anything later put under it.
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Only the name matters: Program's show command prints it in brackets as the object's look.
	/// </summary>
	static Texture2D Blank(string name) { return new Texture2D(4, 4) { name = name }; }

	/// <summary>
	/// Each call makes a new material from the named shader with a blank texture named by texture,
	/// so every dressed object has a look of its own.
	/// </summary>
	static Renderer Look(GameObject go, string texture, string shader = "Unlit/Texture")
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.material = new Material(Shader.Find(shader)) { mainTexture = Blank(texture) };
		return r;
	}

	// A target the gaze can hit: a collider of the given size, tagged for the crosshair.
	static GameObject Button(string name, float x, float y, float z, Transform parent, float w = 0.2f, float h = 0.1f, string text = null, bool sprite = false)
	{
		GameObject go = Obj(name, x, y, z, parent);
		go.tag = "Button";
		// A flat target 1 cm deep, w by h in the button's own units, 0.2 by 0.1 unless given.
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, 0.01f);
		// Sprite buttons get an empty sprite named like the button, the others a blank texture of
		// that name.
		if (sprite) go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		else Look(go, name);
		// An optional caption on the button itself, which Program's Find also accepts in place of
		// the name.
		if (text != null) go.AddComponent<TextMesh>().text = text;
		return go;
	}

	static TextMesh Label(string name, string text, float x, float y, float z, Transform parent = null)
	{
		TextMesh t = Obj(name, x, y, z, parent).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The MainCamera tag lets Camera.main, which Program's look and tap use, find this camera; y
	/// lifts the rig, as Cinema does to Eye.
	/// </summary>
	static VFCamera Rig(float y = 0)
	{
		GameObject go = Obj("VFCamera", 0, y, 0);
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		return go.AddComponent<VFCamera>();
	}

	static void Update()
	{
		CheckNewVersion c = Obj("CheckNewVersion").AddComponent<CheckNewVersion>();
		c.label = Obj("Label").AddComponent<Text>();
		c.InfoLabel = Obj("InfoLabel", 0, -1).AddComponent<Text>();
	}

	/// <summary>
	/// Level 1: nine lens items in three rows and two graphics modes below them, each a collider
	/// with UI text under the config.
	/// </summary>
	static void Settings()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CinemaConfig config = Obj("CinemaConfig", 0, 0, 5).AddComponent<CinemaConfig>();
		string[] lenses = { "AntVR", "Glasso", "Cardboard", "DreamVR", "DepthVR", "PlayGlass", "LingVR", "UCglass", "other" };
		string[] modes = { "Quality", "Fluent" };
		for (int i = 0; i < lenses.Length + modes.Length; i++)
		{
			bool lens = i < lenses.Length;
			// Lenses take x from (i % 3 - 1) * 1.2 and rows from the whole number i / 3, so
			// DepthVR, i = 4, sits at (0, 0.9); Fluent, i = 10, sits at ((10 - 9 - 0.5) * 1.2,
			// -1.2) = (0.6, -1.2).
			GameObject go = Obj(lens ? lenses[i] : modes[i - lenses.Length], lens ? (i % 3 - 1) * 1.2f : (i - lenses.Length - 0.5f) * 1.2f, lens ? 1.5f - i / 3 * 0.6f : -1.2f, 0, config.transform);
			go.AddComponent<Text>().text = go.name;
			go.AddComponent<BoxCollider>().size = new Vector3(1, 0.4f, 0.1f);
			ConfigItem item = go.AddComponent<ConfigItem>();
			item.group = lens ? 1 : 2;
			// The config gets the first item of each group, AntVR and Quality.
			if (go.name == "AntVR") config.glass_tp = item;
			if (go.name == "Quality") config.graphic_type = item;
		}
	}

	static void Entry()
	{
		VFCamera rig = Rig();
		rig.ShowFPS = true;
		// global:: names the app's Entry class, not this class's Entry method.
		global::Entry e = Obj("Entry").AddComponent<global::Entry>();
		e.label = Label("Label", "点击屏幕进入", 0, 0, 2);
		e.vfcam = rig;
	}

	static void Oem()
	{
		oempage page = Obj("oempage").AddComponent<oempage>();
		page.vfcam = Rig();
		page.OEMLogo = Obj("Logo", 0, 0, 2);
		SpriteRenderer logo = page.OEMLogo.AddComponent<SpriteRenderer>();
		logo.material = new Material(Shader.Find("Sprites/Default"));
		logo.sprite = new Sprite { name = "OEM logo" };
		page.QuadaRenTexture = new Sprite { name = "app logo" };
		page.GamePadGO = Label("GamePad", "请使用手柄操作", 0, 0.3f, 2).gameObject;
		// The two prompts start hidden, 0.3 above and below the logo.
		page.GamePadGO.SetActive(false);
		page.Loading = Label("Loading", "Loading...", 0, -0.3f, 2).gameObject;
		page.Loading.SetActive(false);
	}

	static void Demos()
	{
		Obj("SimpleTween").AddComponent<SimpleTween>().cube = Cube("SimpleCube", 0, 0, 10);
		PathTweenGUI path = Obj("PathTweenGUI").AddComponent<PathTweenGUI>();
		path.cube = Cube("PathCube", -5, 0, 10);
		path.optionalLookTarget = Obj("LookTarget", 0, 5, 10).transform;
		TweenChainGUI chain = Obj("TweenChainGUI").AddComponent<TweenChainGUI>();
		chain.cubes = new[] { Cube("ChainCube0", -4, -4, 12), Cube("ChainCube1", -2, -4, 12), Cube("ChainCube2", 0, -4, 12) };
		TweenFlowGUI flow = Obj("TweenFlowGUI").AddComponent<TweenFlowGUI>();
		flow.cubes = new[] { Cube("FlowCube0", 2, -4, 12), Cube("FlowCube1", 4, -4, 12), Cube("FlowCube2", 6, -4, 12) };
		GameObject cam = Obj("ThirdPersonCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		VFVRThirdPersonCamera third = cam.AddComponent<VFVRThirdPersonCamera>();
		third.target = Obj("Player", 0, 0, 4).transform;
		// A child of Player one unit up, so it sits at world (0, 1, 4).
		third.lookatgo = Obj("LookAt", 0, 1, 0, third.target);
	}

	static Transform Cube(string name, float x, float y, float z)
	{
		GameObject go = Obj(name, x, y, z);
		Look(go, name, "Diffuse");
		go.AddComponent<BoxCollider>();
		return go.transform;
	}

	// The height of the eyes in the cinema, above the helper quads that the video's copies are drawn on at the origin.
	const float Eye = 1.5f;

	/// <summary>
	/// Used by levels 3 and 4 and playtest: the room, screen, lights and crosshair, then the menu,
	/// local list and play info, all tied together through CinemaManager and MediaController
	/// fields, and last Test or Tordevik.
	/// </summary>
	static void Cinema(bool test)
	{
		// The rig stands at Eye so the screen, menu and panels also placed at Eye are level with
		// the view.
		VFCamera rig = Rig(Eye);
		rig.gameObject.AddComponent<VFVRFirstPersonCamera>();
		GameObject cinema = Obj("Cinema");
		CinemaManager cm = Obj("CinemaManager").AddComponent<CinemaManager>();
		cm.vfcam = rig;
		cm.go = Obj("Room", 0, 0, 0, cinema.transform);
		cm.LightUpTx = Blank("room lit");
		cm.LightOffTx = Blank("room dark");
		Look(cm.go, "room dark", "Diffuse");
		cm.lightupshader = Shader.Find("Unlit/Texture");
		cm.sl = Obj("SpotLight", 0, 3, 4, cinema.transform).AddComponent<Light>();
		cm.ll = Obj("RoomLight", 0, 3, 0, cinema.transform).AddComponent<Light>();

		// The screen is built active only in playtest; at z 8 it is the farthest part, with its
		// cover 0.1 nearer at 7.9.
		GameObject screen = Obj("Player", 0, Eye, 8, null, test);
		JFMoviePlayer player = screen.AddComponent<JFMoviePlayer>();
		MediaController mc = screen.AddComponent<MediaController>();
		mc.player = player;
		mc.vfcamera = rig;
		mc.cm = cm;
		mc.shadow = Obj("Cover", 0, Eye, 7.9f, cinema.transform);
		Look(mc.shadow, "cover");

		GameObject pj = Obj("Projector", 0, 1, 1, cinema.transform);
		cm.slpj = pj.AddComponent<ScreenLight>();
		cm.slpj.player = player;
		cm.slpj.pj = pj.AddComponent<Projector>();
		cm.slpj.pj.material = new Material(Shader.Find("Projector/Light"));

		cm.crosshair = Obj("CrossHair", 0, Eye, 1).AddComponent<VFCrossHair>();
		Look(cm.crosshair.gameObject, "crosshair");
		cm.crosshair.unmarkedTexture = Blank("crosshair");
		cm.crosshair.markedTexture = Blank("crosshair marked");
		// The two tags this method gives: every Button target and the local list item.
		cm.crosshair.SelectTags = new[] { "Button", "LocalItem" };

		mc.cp = ControlPanel(player, test);

		Transform menuT = Obj("Menu", 0, Eye, 2).transform;
		Menu menu = menuT.gameObject.AddComponent<Menu>();
		menu.Online = Button("Online", -0.4f, 0.1f, 0, menuT, 0.3f, 0.3f, null, true);
		menu.Local = Button("Local", 0.4f, 0.1f, 0, menuT, 0.3f, 0.3f, null, true);
		menu.Hide = Button("Quit", 0, -0.4f, 0, menuT, 0.2f, 0.15f, "退出");
		menu.textOnline = Label("OnlineText", "在线视频", -0.4f, -0.1f, 0, menuT);
		menu.textLocal = Label("LocalText", "本地视频", 0.4f, -0.1f, 0, menuT);

		// The list and play info start hidden, at z 1.2 and 1.5, nearer than the menu at 2.
		Transform localT = Obj("LocalList", 0, Eye, 1.2f, null, false).transform;
		Local local = localT.gameObject.AddComponent<Local>();
		// A template item left at the root, not under the list, with Image and Text children.
		GameObject item = Obj("LocalItem");
		item.tag = "LocalItem";
		item.AddComponent<BoxCollider>().size = new Vector3(0.16f, 0.13f, 0.01f);
		Look(Obj("Image", 0, 0.01f, 0, item.transform), "default thumb");
		Obj("Text", 0, -0.05f, 0, item.transform).AddComponent<TextMesh>();
		// defaultTx is read from the child named Image, so that child must keep its name and be
		// dressed first.
		item.AddComponent<LocalItem>().defaultTx = item.transform.FindChild("Image").GetComponent<Renderer>().material.mainTexture;
		// Made a prefab only after its children and LocalItem are in place.
		Engine.MakePrefab(item);
		local.item_prefab = item;
		local.go_more = Button("More", 0.3f, -0.27f, 0, localT, 0.12f, 0.06f, "更多");
		local.go_more.SetActive(false);
		local.Exit_Go = Button("Exit", -0.3f, -0.27f, 0, localT, 0.12f, 0.06f, "退出");
		local.back_go = Obj("Back", 0, 0, 0.05f, localT);
		Look(local.back_go, "panel");

		Transform infoT = Obj("PlayInfo", 0, Eye, 1.5f, null, false).transform;
		PlayInfo info = infoT.gameObject.AddComponent<PlayInfo>();
		info._2d = Button("2D", -0.3f, 0.1f, 0, infoT, 0.2f, 0.1f, "2D");
		info.lr3d = Button("LR3D", 0, 0.1f, 0, infoT, 0.2f, 0.1f, "左右3D");
		info.ud3d = Button("UD3D", 0.3f, 0.1f, 0, infoT, 0.2f, 0.1f, "上下3D");
		info.backgo = Button("InfoBack", -0.3f, -0.2f, 0, infoT, 0.2f, 0.1f, "返回");
		info.Online = Button("InfoOnline", 0.3f, -0.2f, 0, infoT, 0.2f, 0.1f, "在线");

		Obj("FileScaner").AddComponent<FileScaner>();
		Obj("MasterDB").AddComponent<MasterDB>();
		Obj("Config").AddComponent<Config>().mainCameraObject = rig.gameObject;

		// Playtest gets the Test driver and returns, so Tordevik is built only in the normal
		// cinema.
		if (test)
		{
			Test t = Obj("Test").AddComponent<Test>();
			t.m = cm;
			t.mc = mc;
			return;
		}
		Tordevik tor = Obj("Tordevik").AddComponent<Tordevik>();
		tor.cm = cm;
		tor.mc = mc;
		tor.vfcam = rig;
		tor.main_menu = menu;
		tor.local = local;
		tor.playinfo = info;
		tor.CinemaObect = cinema;
	}

	/// <summary>
	/// Sits a quarter unit below eye height and is shown only when active is true: six buttons in a
	/// row, with the progress bar 0.15 above them.
	/// </summary>
	static ControlPanel ControlPanel(JFMoviePlayer player, bool active)
	{
		Transform cpT = Obj("ControlPanel", 0, Eye - 0.25f, 1.5f, null, active).transform;
		ControlPanel cp = cpT.gameObject.AddComponent<ControlPanel>();
		Play play = Button("Play", 0, 0, 0, cpT, 0.1f, 0.1f).AddComponent<Play>();
		play.pauseTX = Blank("pause");
		play.resumeTX = Blank("play");
		Button("Backward", -0.2f, 0, 0, cpT, 0.1f, 0.1f).AddComponent<Backward>();
		Button("Forward", 0.2f, 0, 0, cpT, 0.1f, 0.1f).AddComponent<Forward>();
		LRSwitch lr = Button("LRSwitch", 0.4f, 0, 0, cpT, 0.1f, 0.1f).AddComponent<LRSwitch>();
		lr.LRTX = Blank("left-right");
		lr.RLTX = Blank("right-left");
		Button("Return", 0.6f, 0, 0, cpT, 0.1f, 0.1f).AddComponent<Return>();
		Button("Reject", -0.6f, 0, 0, cpT, 0.1f, 0.1f).AddComponent<Reject>();

		Transform barT = Obj("PrograssBar", 0, 0.15f, 0, cpT).transform;
		PrograssBar bar = barT.gameObject.AddComponent<PrograssBar>();
		bar._hint_y_offset = 0.05f;
		bar.head = Obj("Head", -0.5f, 0, 0, barT);
		bar.end = Obj("End", 0.5f, 0, 0, barT);
		bar.fillarea = Obj("Fill", -0.5f, 0, 0, barT);
		Look(bar.fillarea, "fill");
		// Four 0.25-wide pieces at x -0.375, -0.125, 0.125 and 0.375 tile the bar from Head at
		// -0.5 to End at 0.5.
		for (int i = 0; i < 4; i++)
			Button("BarPiece" + i, -0.375f + i * 0.25f, 0, 0, barT, 0.25f, 0.04f).AddComponent<PrograssBarItem>();
		Button("BarBack", 0, 0, 0.01f, barT, 1.1f, 0.08f).AddComponent<ProgressBack>();
		// The seek time label hangs under the panel, not the bar; current time and duration flank
		// the bar at x -0.7 and 0.7.
		bar.timeLabel = Label("SeekTime", "", 0, 0.05f, 0, cpT).gameObject.AddComponent<SeekTime>();
		Label("CurrentTime", "", -0.7f, 0.15f, 0, cpT).gameObject.AddComponent<CurrentTime>();
		Label("Duration", "", 0.7f, 0.15f, 0, cpT).gameObject.AddComponent<Duration>();
		return cp;
	}
}

// The account start: runs Account's register, log in and heartbeat with the given name and password.
public class AccountRun : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(Run());
	}

	/// <summary>
	/// Register and log in run in turn, each waited for; the heartbeat starts last and is not
	/// waited for, so it keeps running after Run ends.
	/// </summary>
	IEnumerator Run()
	{
		Account account = new Account();
		// Needs two words after "account"; with fewer, the index throws before any request.
		string user = Levels.Args[0], password = Levels.Args[1];
		yield return StartCoroutine(account.doRegister(user, password, r => Debug.Log("register: " + r)));
		yield return StartCoroutine(account.doLogin(user, password, r => Debug.Log("login: " + r)));
		StartCoroutine(account.doHeartBeat(user, r => Debug.Log("heartbeat: " + r)));
	}
}
