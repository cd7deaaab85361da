// Job 1: the update check at start-up (host level 0).
public class UpdateCheckTests
{
	/// <summary>
	/// With the server reporting 101, the output must show no level 1 load before the show marker
	/// and must show one after it.
	/// </summary>
	[Fact]
	public void CurrentVersionGoesOnToSettings()
	{
		using var w = new World();
		using var s = new Server("101");
		w.Server = s.Url;
		string o = w.Host("0", "wait 1", "show", "wait 2.5");
		// Only the output before "> show" is searched, so this checks that loading waits until
		// after show.
		Assert.DoesNotContain("level 1 loaded", o.Substring(0, o.IndexOf("> show")));
		Assert.Contains("level 1 loaded", o);
	}

	[Fact]
	public void NewerVersionOffersTheDownload()
	{
		using var w = new World();
		using var s = new Server("102");
		w.Server = s.Url;
		// Escape dismisses the version prompt, so start-up continues and level 1 still loads.
		string o = w.Host("0", "wait 3", "show", "wait 1", "key Escape", "wait 0.1");
		Assert.Contains("\"存在新版:1.02，点击屏幕下载，按back继续\"", Shown.Of(o, "Label"));
		Assert.Contains("level 1 loaded", o);

		// This second run reuses the same world; a tap instead opens the download, quits, and
		// never loads level 1.
		o = w.Host("0", "wait 3", "tap", "wait 1");
		Assert.Contains("startActivity: action=android.intent.action.VIEW data=https://www.cinema-portal.example/WelmeBexCinema.apk", o);
		Assert.Contains("application quit", o);
		Assert.DoesNotContain("level 1 loaded", o);
	}

	[Fact]
	public void FailedCheckGoesOnAfterThreeSeconds()
	{
		using var w = new World();
		string o = w.Host("0", "wait 2.5", "show", "wait 3.5");
		Assert.Contains("\"检测自动更新失败\"", Shown.Of(o, "Label"));
		Assert.Contains("level 1 loaded", o);

		// A dotted reply such as "1.0.2" produces the same failure label as having no server at
		// all.
		using var s = new Server("1.0.2");
		w.Server = s.Url;
		o = w.Host("0", "wait 2.5", "show", "wait 3.5");
		Assert.Contains("\"检测自动更新失败\"", Shown.Of(o, "Label"));
		Assert.Contains("level 1 loaded", o);
	}

	[Fact]
	public void DeviceCheckWarnsOrStops()
	{
		using var w = new World();
		using var s = new Server("101");
		w.Server = s.Url;
		// The value "-3" only warns and lets loading continue, while "-1" below shows an error and
		// blocks level 1.
		w.SdkEnv = "-3";
		string o = w.Host("0", "wait 0.1", "show", "wait 3.5");
		Assert.Contains("\"警告：您的内存可能不足以流畅运行\"", Shown.Of(o, "InfoLabel"));
		Assert.Contains("level 1 loaded", o);

		w.SdkEnv = "-1";
		o = w.Host("0", "wait 3.5", "show");
		Assert.Contains("\"错误：最低可运行Android版本为4.3\"", Shown.Of(o, "InfoLabel"));
		Assert.DoesNotContain("level 1 loaded", o);
	}
}
