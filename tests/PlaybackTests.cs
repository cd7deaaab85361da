// Jobs 11 and 12: playback from the list to the screen, and the playback controls.
public class PlaybackTests
{
	// Opens the list, chooses the video and picks the mode, then runs the given commands.
	static string Play(World w, string mode, params string[] then) =>
		w.Host("3", new[] { "wait 1.5", "look Local", "tap", "wait 3", "look Holid...", "tap", "wait 1.5", "look " + mode, "tap", "wait 2.5" }.Concat(then).ToArray());

	/// <summary>
	/// Makes a 20 s, 1280x720 video with a subtitle file of the same base name. Its one cue runs
	/// from 0.5 to 30 s, and its font tag is expected on screen as a color tag.
	/// </summary>
	static World Holiday()
	{
		var w = new World();
		w.Video("Holiday.mp4");
		File.WriteAllText(Path.Combine(w.Storage, "Holiday.srt"), "1\n00:00:00,500 --> 00:00:30,000\nHello <font color=\"#ff0000\">red</font>\n\n");
		return w;
	}

	/// <summary>
	/// Returns the quoted text of the label's last line, for example 00:00:05. The fixed hh:mm:ss
	/// width lets a string comparison order times.
	/// </summary>
	static string Time(string show, string label) => Shown.Of(show, label).Split('"')[1];

	/// <summary>
	/// The first tap only brings up the controls. The time is equal across the background step, so
	/// playback pauses there, and it is larger after foreground. The screen is 6 wide and 6 × 720 /
	/// 1280 = 3.375 high, shown as 3.4.
	/// </summary>
	[Fact]
	public void ChosenVideoPlaysOnOneScreenSizedToItAndPausesInTheBackground()
	{
		using var w = Holiday();
		string o = Play(w, "2D", "show", "wait 2", "show", "tap", "wait 2.5", "show", "background", "wait 1.5", "show", "foreground", "wait 1.5", "show");
		string[] shows = Shown.Each(o);
		Assert.Contains("Resize():1280:720", o);
		Assert.Contains("Hello <color=#ff0000>red</color>", o);
		Assert.Contains("  Cover (", shows[0]);
		Assert.Contains("light off", Shown.Of(shows[1], "RoomLight"));
		Assert.Contains("light on", Shown.Of(shows[1], "SpotLight"));
		Assert.Contains("light on", Shown.Of(shows[1], "Projector"));
		Assert.DoesNotContain("  Cover (", shows[1]);
		Assert.Contains("  Player (0.0, 1.5, 8.0) scale (6.0, 3.4, 1.0)", shows[1]);
		Assert.Contains("  2DScreen (0.0, 1.5, 8.0) scale (6.0, 3.4, 1.0) layer 25 uv 0-1 0-1", shows[1]);
		Assert.Equal(Time(shows[2], "CurrentTime"), Time(shows[3], "CurrentTime"));
		Assert.True(string.Compare(Time(shows[4], "CurrentTime"), Time(shows[3], "CurrentTime")) > 0);
		Assert.Equal("00:00:20", Time(shows[4], "Duration"));
	}

	/// <summary>
	/// Left/right mode gives each eye one horizontal half of the picture, on layers 20 and 21, and
	/// LRSwitch swaps the layers. Reject is followed by choosing the video again, and up/down mode
	/// then splits the picture vertically.
	/// </summary>
	[Fact]
	public void EachThreeDModePutsAHalfOnEachEyeAndTheSwitchSwapsThem()
	{
		using var w = Holiday();
		string o = Play(w, "LR3D", "show", "tap", "wait 2.5", "look LRSwitch", "tap", "wait 0.1", "show", "look Reject", "tap",
			"wait 3", "look Holid...", "tap", "wait 1.5", "look UD3D", "tap", "wait 2.5", "show");
		string[] shows = Shown.Each(o);
		Assert.Contains("  LeftScreen (0.0, 1.5, 8.0) scale (6.0, 3.4, 1.0) layer 20 uv 0-0.5 0-1", shows[0]);
		Assert.Contains("  RightScreen (0.0, 1.5, 8.0) scale (6.0, 3.4, 1.0) layer 21 uv 0.5-1 0-1", shows[0]);
		Assert.Contains("layer 21", Shown.Of(shows[1], "LeftScreen"));
		Assert.Contains("layer 20", Shown.Of(shows[1], "RightScreen"));
		Assert.Contains("[right-left]", Shown.Of(shows[1], "LRSwitch"));
		Assert.Contains("  UpScreen (0.0, 1.5, 8.0) scale (6.0, 3.4, 1.0) layer 20 uv 0-1 0-0.5", shows[2]);
		Assert.Contains("  DownScreen (0.0, 1.5, 8.0) scale (6.0, 3.4, 1.0) layer 21 uv 0-1 0.5-1", shows[2]);
	}

	/// <summary>
	/// playtest plays the fixed /sdcard/test.mp4, so the test creates it and deletes it in finally.
	/// A 1920x1080 file is 16:9 like 1280x720 and gets the same 6.0 × 3.4 screen.
	/// </summary>
	[Fact]
	public void PlaytestPlaysTheFixedFileLeftRight()
	{
		using var w = new World();
		Directory.CreateDirectory("/sdcard");
		File.Copy(w.Video("test.mp4", 10000, 1920, 1080), "/sdcard/test.mp4", true);
		try
		{
			string o = w.Host("playtest", "wait 4", "show");
			Assert.Contains("OnPlay:PlaneLR3D", o);
			Assert.Contains("Resize():1920:1080", o);
			Assert.Contains("  LeftScreen (0.0, 1.5, 8.0) scale (6.0, 3.4, 1.0) layer 20", o);
		}
		finally { File.Delete("/sdcard/test.mp4"); }
	}

	/// <summary>
	/// A text file with a video's name cannot be opened, so an error is printed and no Resize
	/// follows.
	/// </summary>
	[Fact]
	public void FileThatCannotBePlayedGivesTheError()
	{
		using var w = new World();
		File.WriteAllText(Path.Combine(w.Storage, "Holiday.mp4"), "not a movie");
		string o = Play(w, "2D", "wait 0.5");
		Assert.Contains("Error: Error:URL can not open:" + Path.Combine(w.Storage, "Holiday.mp4"), o);
		Assert.DoesNotContain("Resize()", o);
	}

	/// <summary>
	/// Gazing on Play and tapping toggles its label between [pause] and [play]. Gazing on BarPiece3
	/// previews 00:00:17 as SeekTime, and tapping seeks there. F4 hides the panel, F3 shows it, and
	/// both Return and Escape hide it.
	/// </summary>
	[Fact]
	public void ControlsShowPauseSeekAndHide()
	{
		using var w = Holiday();
		string o = Play(w, "2D", "tap", "wait 2.5", "show", "look Play", "tap", "wait 0.3", "show", "tap", "wait 0.3", "show",
			"look BarPiece3", "wait 0.2", "show", "tap", "wait 0.5", "show", "key F4", "wait 2.5", "show", "key F3", "wait 2.5", "show",
			"look Return", "tap", "wait 2.5", "show", "tap", "wait 2.5", "key Escape", "wait 2.5", "show");
		string[] shows = Shown.Each(o);
		Assert.Contains("[pause]", Shown.Of(shows[0], "Play"));
		Assert.Matches("^00:00:0[1-6]$", Time(shows[0], "CurrentTime"));
		Assert.Contains("[play]", Shown.Of(shows[1], "Play"));
		Assert.Contains("[pause]", Shown.Of(shows[2], "Play"));
		Assert.Equal("00:00:17", Time(shows[3], "SeekTime"));
		Assert.Matches("^00:00:1[78]$", Time(shows[4], "CurrentTime"));
		Assert.Contains("Event Received:Seek Compelte", o);
		Assert.DoesNotContain("  ControlPanel (", shows[5]);
		Assert.Contains("  ControlPanel (", shows[6]);
		Assert.DoesNotContain("  ControlPanel (", shows[7]);
		Assert.DoesNotContain("  ControlPanel (", shows[8]);
	}

	/// <summary>
	/// After Forward and 4.5 s, the time is expected between 14 and 19 s, with the button at
	/// [play], the label the previous test shows when paused. Backward then brings the time to 0 to
	/// 5 s.
	/// </summary>
	[Fact]
	public void ForwardAndBackwardStepFiveSecondsAndStopNearTheEnds()
	{
		using var w = Holiday();
		string o = Play(w, "2D", "tap", "wait 2.5", "look Forward", "tap", "wait 4.5", "show", "look Backward", "tap", "wait 4.5", "show");
		string[] shows = Shown.Each(o);
		Assert.Matches("^00:00:1[4-9]$", Time(shows[0], "CurrentTime"));
		Assert.Contains("[play]", Shown.Of(shows[0], "Play"));
		Assert.Matches("^00:00:0[0-5]$", Time(shows[1], "CurrentTime"));
	}
}
