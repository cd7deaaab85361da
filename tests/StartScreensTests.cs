// Jobs 2 to 5 and 16: settings, entry, OEM splash, the stereo camera rig, and the tween demos.
public class StartScreensTests
{
	/// <summary>
	/// The chosen item is marked by a 1.4 scale. Escape saves both choices as tab-separated lines
	/// in the prefs file and loads level 2. The second run reads Cardboard back, and Fluent
	/// replaces Quality.
	/// </summary>
	[Fact]
	public void SettingsSaveTheChosenItemsAndARunRestoresThem()
	{
		using var w = new World();
		string o = w.Host("1", "wait 3.5", "tap Cardboard", "wait 1", "show", "key Escape", "wait 0.1");
		Assert.Contains("scale (1.4, 1.4, 1.4)", Shown.Of(o, "Cardboard"));
		Assert.DoesNotContain("scale", Shown.Of(o, "AntVR"));
		Assert.Contains("scale (1.4, 1.4, 1.4)", Shown.Of(o, "Quality"));
		Assert.Contains("level 2 loaded", o);
		Assert.Equal("glass_type\tCardboard\ngraphic_type\tQuality\n", File.ReadAllText(w.Prefs));

		o = w.Host("1", "wait 3.5", "tap Fluent", "wait 1", "show", "key Joystick1Button0", "wait 0.1");
		Assert.Contains("scale (1.4, 1.4, 1.4)", Shown.Of(o, "Cardboard"));
		Assert.DoesNotContain("scale", Shown.Of(o, "Quality"));
		Assert.Equal("glass_type\tCardboard\ngraphic_type\tFluent\n", File.ReadAllText(w.Prefs));
	}

	/// <summary>
	/// The first tap must not show Loading... yet. The LeftEye line before the last tap gives the
	/// saved Cardboard lens, and the second tap shows Loading... and loads level 3.
	/// </summary>
	[Fact]
	public void EntrySetsTheCameraAndATapLoadsTheCinema()
	{
		using var w = new World();
		w.Save("Cardboard", "Fluent");
		string o = w.Host("2", "tap", "wait 2", "show", "tap", "show", "wait 0.1");
		Assert.DoesNotContain("Loading...", o.Substring(0, o.IndexOf("> wait 2")));
		Assert.Contains("camera fov 85 mask -6291457 into 480x540 lens Cardboard Cardboard/Radial Undistortion", Shown.Of(o.Substring(0, o.LastIndexOf("> tap")), "LeftEye"));
		Assert.Contains("\"Loading...\"", Shown.Of(o, "Label"));
		Assert.Contains("level 3 loaded", o);
	}

	/// <summary>
	/// With nothing saved, the rig uses AntVR at fov 75, and the two eyes differ only in their
	/// culling mask. Quality in these runs gives 960x1080 eye targets, against 480x540 with Fluent
	/// or nothing saved.
	/// </summary>
	[Fact]
	public void RigBuildsBothEyesForEachLensAndShowsTheFrameRate()
	{
		using var w = new World();
		string o = w.Host("2", "wait 1", "show");
		Assert.Contains("LookAtCamera (0.0, 0.0, 0.0) camera fov 75 mask 0", o);
		Assert.Contains("camera fov 75 mask -6291457 into 480x540 lens AntVR Unlit/Texture", Shown.Of(o, "LeftEye"));
		Assert.Contains("camera fov 75 mask -5242881 into 480x540 lens AntVR Unlit/Texture", Shown.Of(o, "RightEye"));
		Assert.Contains("GUI: FPS:", o);

		w.Save("LingVR", "Quality");
		Assert.Contains("into 960x1080 lens LingVR Custom/LingDistortionShader", Shown.Of(w.Host("2", "wait 1", "show"), "RightEye"));
		w.Save("UCglass", "Quality");
		Assert.Contains("camera fov 100 mask -5242881 into 960x1080 lens UCglass Cardboard/Radial Undistortion", Shown.Of(w.Host("2", "wait 1", "show"), "RightEye"));
	}

	/// <summary>
	/// DepthVR is saved. The OEM logo comes first, then the app logo, then a gamepad hint with
	/// Loading..., and level 4 loads only during the last 6 s.
	/// </summary>
	[Fact]
	public void OemSplashSwapsTheLogoThenLoadsTheCinema()
	{
		using var w = new World();
		w.Save("DepthVR", "Quality");
		string o = w.Host("oem", "wait 1", "show", "wait 3", "show", "wait 2.5", "show", "wait 6");
		string[] shows = Shown.Each(o);
		Assert.Contains("  Logo (0.0, 0.0, 2.0) [OEM logo]", shows[0]);
		Assert.Contains("  Logo (0.0, 0.0, 2.0) [app logo]", shows[1]);
		Assert.Contains("camera fov 90 mask -6291457 into 960x1080 lens DepthVR", shows[1]);
		Assert.DoesNotContain("Logo", shows[2]);
		Assert.Contains("  GamePad (0.0, 0.3, 2.0) \"请使用手柄操作\"", shows[2]);
		Assert.Contains("  Loading (0.0, -0.3, 2.0) \"Loading...\"", shows[2]);
		Assert.Contains("level 4 loaded", o.Substring(o.LastIndexOf("> wait 6")));
	}

	/// <summary>
	/// SimpleCube is expected to end its tween at (9, 4, 0), and both the chain and the flow demos
	/// report completion.
	/// </summary>
	[Fact]
	public void DemosMoveTheCubesAndReportCompletion()
	{
		using var w = new World();
		string o = w.Host("demos", "wait 4", "show", "wait 8");
		Assert.Contains("  SimpleCube (9.0, 4.0, 0.0)", o);
		Assert.DoesNotContain("  PathCube (-5.0, 0.0, 10.0)", o);
		Assert.Contains("chain complete", o);
		Assert.Contains("flow complete", o);
	}
}
