// The rules the jobs rest on, through the app's own classes in this process: the time labels' format,
// a second fade at once, the settings after a long frame, the cinema's wrong-state moves, a start time
// and the player's release, gyro callbacks, the mouse off Android, the catalogue's failures, and
// launching other apps and links (job 15).
using UnityEngine;
using Xunit;

/// <summary>
/// These tests share one process, so each points PLAYERPREFS and EXTERNAL_STORAGE at a fresh World
/// and destroys every object left in the engine, before and after. xUnit makes a new instance for
/// each test.
/// </summary>
public class EngineRulesTests : IDisposable
{
	readonly World world = new World();

	public EngineRulesTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", world.Prefs);
		Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", world.Storage);
		foreach (var go in Engine.Objects) UnityEngine.Object.DestroyImmediate(go);
	}

	public void Dispose()
	{
		foreach (var go in Engine.Objects) UnityEngine.Object.DestroyImmediate(go);
		world.Dispose();
	}

	[Fact]
	public void TimeLabelsReadHoursMinutesSeconds()
	{
		// The input is in milliseconds. 3725000 ms is 3725 s, or 1 h 2 min 5 s; 999 ms truncates
		// to zero seconds; 360000000 ms is 100 h, so the hours field grows past two digits.
		Assert.Equal("01:02:05", VFTime.FormatTime(3725000));
		Assert.Equal("00:00:00", VFTime.FormatTime(999));
		Assert.Equal("100:00:00", VFTime.FormatTime(360000000));
	}

	/// <summary>
	/// While the 0.3 s FadeOut runs, a FadeIn or a DrawColor must throw. After 0.5 s the first fade
	/// has ended and called back, and a new fade may start.
	/// </summary>
	[Fact]
	public void SecondFadeAtOnceThrowsAndTheFirstCallsBack()
	{
		Levels.Build("2");
		Engine.Run(0.1f);
		VFCamera cam = VFCamera.current;
		bool done = false;
		cam.StartCoroutine(cam.FadeOut(Color.black, 0.3f, b => done = true));
		Assert.Throws<Exception>(() => cam.StartCoroutine(cam.FadeIn(Color.black, 0.3f, null)));
		Assert.Throws<Exception>(() => cam.DrawColor(Color.red));
		Engine.Run(0.5f);
		Assert.True(done);
		cam.StartCoroutine(cam.FadeIn(Color.black, 0.1f, null));
	}

	/// <summary>
	/// Sixty 0.01 s frames run, then a single 3 s frame inside which the settings' item fades must
	/// finish; after that, some ConfigItem must end up selected.
	/// </summary>
	[Fact]
	public void SettingsTakeInputWhenTheItemFadesEndInOneFrame()
	{
		Levels.Build("1");
		for (int i = 0; i < 60; i++) Engine.Frame(0.01f);
		Engine.Frame(3);
		Engine.Run(1);
		Assert.Contains(Engine.Objects, go => go.GetComponent<ConfigItem>() is ConfigItem i && i.bSelected);
	}

	/// <summary>
	/// start_time is in milliseconds, so after 1.5 s the position lies between 12 and 14 s. The
	/// player adds a second mipcam object, which is removed when the player's object is destroyed.
	/// </summary>
	[Fact]
	public void PlayerSeeksToTheStartTimeAndIsReleasedWithItsScreen()
	{
		string video = world.Video("Holiday.mp4");
		Levels.Build("3");
		Engine.Run(0.5f);
		MediaController mc = Engine.Objects.Select(go => go.GetComponent<MediaController>()).Single(c => c != null);
		mc.OnPlay(new MediaConfig { url = video, start_time = 12000 });
		Engine.Run(1.5f);
		Assert.InRange(mc.OnGetPosition(), 12000, 14000);
		Assert.Equal(2, Engine.Objects.Count(go => go.name == "mipcam"));
		UnityEngine.Object.DestroyImmediate(mc.gameObject);
		Assert.Equal(1, Engine.Objects.Count(go => go.name == "mipcam"));
	}

	[Fact]
	public void CinemaMovesFromAWrongStateThrow()
	{
		Levels.Build("3");
		Engine.Run(0.2f);
		Tordevik t = Tordevik.instance;
		Assert.Equal(Tordevik.States.Menu, t.state);
		Assert.Throws<Exception>(() => t.ToMenu());
		Assert.Throws<Exception>(() => t.ToPlayInfo());
		Assert.Throws<Exception>(() => t.ToPlay());
		t.ToLocal();
		Assert.Equal(Tordevik.States.Local, t.state);
		Assert.Throws<Exception>(() => t.ToLocal());
		Assert.Throws<Exception>(() => t.ToPlay());
	}

	/// <summary>
	/// Registering the same callback twice still gives one call per sample; after
	/// UnRegisterCallback, a further sample adds none.
	/// </summary>
	[Fact]
	public void GyroCallsEachCallbackOncePerSample()
	{
		int late = 0;
		VFGyro.OnGyroChanged cb = s => { if (s == VFGyro.inLateUpdate) late++; };
		VFGyro.RegisterCallback(cb);
		VFGyro.RegisterCallback(cb);
		Engine.Run(0);
		Assert.Equal(1, late);
		VFGyro.UnRegisterCallback(cb);
		Engine.Run(0);
		Assert.Equal(1, late);
	}

	[Fact]
	public void OffAndroidTheMouseTurnsTheHead()
	{
		// Application.platform is static, so the finally block puts Android back for the other
		// tests. A 20-pixel mouse move to the right is expected to give 30 degrees of yaw, 1.5 per
		// pixel, checked to one decimal.
		Application.platform = RuntimePlatform.LinuxPlayer;
		try
		{
			VFGyro gyro = VFGyro.Find();
			Assert.NotNull(gyro.GetComponent<MouseLook>());
			Input.mousePosition += new Vector3(20, 0, 0);
			Engine.Run(0);
			Assert.Equal(30, gyro.transform.eulerAngles.y, 1);
		}
		finally { Application.platform = RuntimePlatform.Android; }
	}

	[Fact]
	public void CatalogueResultThatIsNotOkOrAFailedRequestGivesTheError()
	{
		using var s = new Server();
		Environment.SetEnvironmentVariable("WWW_SERVER", s.Url);
		MonoBehaviour runner = new GameObject("runner").AddComponent<NewBehaviourScript>();
		MovieURL notOk = new MovieURL();
		runner.StartCoroutine(notOk.GetTVPlayList("soku", ""));
		// WWW works on a background task, so frames run until errorcode leaves its empty start
		// value, at most 200 of them. The server's not-OK answer for an empty keyword appends its
		// message to the prefix.
		for (int i = 0; i < 200 && notOk.errorcode == ""; i++) Engine.Run(0);
		Assert.Equal("API Return not OKno keyword", notOk.errorcode);
		Assert.Null(notOk.rel);

		// FreePort returns a port it has just closed again, so nothing listens there and the
		// request is refused.
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + World.FreePort());
		MovieURL failed = new MovieURL();
		runner.StartCoroutine(failed.GetVideoList("soku", "十万个冷笑话", 1));
		for (int i = 0; i < 200 && failed.errorcode == ""; i++) Engine.Run(0);
		Assert.StartsWith("Connection refused", failed.errorcode);
		Assert.Null(failed.rel);
		Environment.SetEnvironmentVariable("WWW_SERVER", null);
	}

	/// <summary>
	/// RunApp's launches are read from what it writes to the console, which is captured here and
	/// restored in finally. The package that is not in ANDROID_INSTALLED_APPS writes no line.
	/// </summary>
	[Fact]
	public void InstalledAppsLaunchWithExtrasAndLinksOpenInTheViewIntent()
	{
		Environment.SetEnvironmentVariable("ANDROID_INSTALLED_APPS", "com.demo.store");
		var log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		try
		{
			RunApp.RunApplication("com.demo.store", new KeyValuePair<string, string>("user", "bob"));
			RunApp.RunApplication("com.not.installed");
			RunApp.DownLoad("http://www.cinema-portal.example/a.apk");
		}
		finally
		{
			Console.SetOut(stdout);
			Environment.SetEnvironmentVariable("ANDROID_INSTALLED_APPS", null);
		}
		Assert.Equal(new[] {
			"startActivity: action=android.intent.action.MAIN data=null package=com.demo.store extras={user=bob}",
			"startActivity: action=android.intent.action.VIEW data=http://www.cinema-portal.example/a.apk extras={}" },
			log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
	}
}
