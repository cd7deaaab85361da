// Jobs 6 to 10 in the cinema (host level 3): head tracking, gaze, the main menu, the local list and the play options.
public class CinemaTests
{
	/// <summary>
	/// Looking at Local first logs the gaze on it. After Joystick1Button3 and 0.2 s, the show is
	/// expected to report no gaze and the crosshair straight ahead at x 0, z 2, so that key
	/// recentres the view away from Local.
	/// </summary>
	[Fact]
	public void SensorTurnsTheHeadAndRecentringMakesItForward()
	{
		using var w = new World();
		string o = w.Host("3", "wait 1.5", "look Local", "key Joystick1Button3", "wait 0.2", "show");
		Assert.Contains("gaze on Local", o);
		Assert.Contains("gaze: none", o);
		Assert.Matches(@"  CrossHair \(0\.0, 1\.\d, 2\.0\)", Shown.Of(o, "CrossHair"));
	}

	/// <summary>
	/// Resting on Local puts the crosshair at Local's spot, with a scale and the marked look.
	/// OnlineText is expected not to be selectable, so the gaze reads none and the crosshair loses
	/// its mark.
	/// </summary>
	[Fact]
	public void GazeMarksTheSelectableObjectItRestsOn()
	{
		using var w = new World();
		string o = w.Host("3", "wait 1.5", "look Local", "show", "look OnlineText", "show");
		string[] shows = Shown.Each(o);
		Assert.Contains("gaze: Local", shows[0]);
		Assert.Matches(@"  CrossHair \(0\.4, 1\.6, 1\.\d\) scale \(0\.\d, .*\[crosshair marked\]", shows[0]);
		Assert.Contains("gaze: none", shows[1]);
		Assert.Contains("[crosshair]", Shown.Of(shows[1], "CrossHair"));
	}

	/// <summary>
	/// F2 is expected to toggle the Room: it is gone in the second show and back in the third.
	/// Tapping Local swaps the menu for LocalList, and the scan creates the thumbnails folder at
	/// that absolute path, outside the World's temporary directory.
	/// </summary>
	[Fact]
	public void MenuOpensTheListHidesTheCinemaAndQuits()
	{
		using var w = new World();
		string o = w.Host("3", "wait 1.5", "show", "key F2", "show", "key F2", "look Local", "tap", "wait 2", "show");
		string[] shows = Shown.Each(o);
		Assert.Contains("  Online (-0.4, 1.6, 2.0) [Online]", shows[0]);
		Assert.Contains("  LocalText (0.4, 1.4, 2.0) \"本地视频\"", shows[0]);
		Assert.Contains("  Room (", shows[0]);
		Assert.DoesNotContain("  Room (", shows[1]);
		Assert.Contains("  Room (", shows[2]);
		Assert.Contains("  LocalList (", shows[2]);
		Assert.DoesNotContain("  Online (", shows[2]);
		Assert.True(Directory.Exists("/sdcard/DemoStudio/DemoCinema/Thumbnails"));

		// This is a new host process on the same World. Tapping Online is expected to open
		// LocalList too, and Exit returns to the menu.
		shows = Shown.Each(w.Host("3", "wait 1.5", "look Online", "tap", "wait 2", "show", "look Exit", "tap", "wait 2.5", "show"));
		Assert.Contains("  LocalList (", shows[0]);
		Assert.Contains("  Online (", shows[1]);
		Assert.DoesNotContain("  LocalList (", shows[1]);
		Assert.Contains("application quit", w.Host("3", "wait 1.5", "look Quit", "tap", "wait 0.1"));
	}

	/// <summary>
	/// Fourteen video files plus one text file. The three under DCIM, temp and MicroMsg are
	/// expected to be blocked, leaving eleven playable: Holiday, abc and v01 to v09, where {i:00}
	/// pads the number to two digits.
	/// </summary>
	static World Videos()
	{
		var w = new World();
		foreach (var name in new[] { "Holiday.mp4", "abc.mkv", "DCIM/cam.mp4", "a/temp/t.mp4", "MicroMsg/m.avi" })
			w.Video(name);
		for (int i = 1; i <= 9; i++) w.Video($"Movies/v{i:00}.mp4");
		File.WriteAllText(Path.Combine(w.Storage, "notes.txt"), "not a video");
		return w;
	}

	/// <summary>
	/// Gives the label text of each list entry, the part between the first two quotes, so a line
	/// ending in "abc" gives abc.
	/// </summary>
	static string[] Names(string show) =>
		show.Split('\n').Where(l => l.StartsWith("  Text (")).Select(l => l.Split('"')[1]).ToArray();

	/// <summary>
	/// One page is expected to hold nine of the eleven playable videos; Holiday is shortened to
	/// Holid... and abc stays whole. The second World deletes its storage folder, and the scan must
	/// still finish.
	/// </summary>
	[Fact]
	public void LocalListShowsNinePlayableVideosWithShortNamesAndThumbnails()
	{
		using var w = Videos();
		string o = w.Host("3", "wait 1.5", "look Local", "tap", "wait 6", "show");
		foreach (var blocked in new[] { "DCIM/cam.mp4", "a/temp/t.mp4", "MicroMsg/m.avi" })
			Assert.Contains("Blocked!" + Path.Combine(w.Storage, blocked), o);
		string[] names = Names(o);
		Assert.Equal(9, names.Length);
		Assert.All(names, n => Assert.Matches(@"^(Holid\.\.\.|abc|v0[1-9])$", n));
		Assert.Equal(9, o.Split('\n').Count(l => l.StartsWith("  Image (") && l.Contains("Thumbnails/") && l.EndsWith(".png]")));

		using var none = new World();
		Directory.Delete(none.Storage);
		Assert.Contains("Scan Finished!", none.Host("3", "wait 1.5", "look Local", "tap", "wait 2"));
	}

	/// <summary>
	/// The first More shows the two remaining videos, making eleven distinct names. The second More
	/// wraps to the first page, compared after sorting.
	/// </summary>
	[Fact]
	public void MorePagesOnAndWrapsAndExitReturnsToTheMenu()
	{
		using var w = Videos();
		string o = w.Host("3", "wait 1.5", "look Local", "tap", "wait 7", "show", "look More", "tap", "wait 2.5", "show",
			"look More", "tap", "wait 3.5", "show", "look Exit", "tap", "wait 2.5", "show");
		string[] shows = Shown.Each(o);
		Assert.Equal(2, Names(shows[1]).Length);
		Assert.Equal(11, Names(shows[0]).Union(Names(shows[1])).Count());
		Assert.Equal(Names(shows[0]).OrderBy(n => n), Names(shows[2]).OrderBy(n => n));
		Assert.Contains("  Online (", shows[3]);
		Assert.DoesNotContain("  LocalList (", shows[3]);
	}

	[Fact]
	public void ChosenVideoGoesToThePlayOptionsAndBackReturnsToTheList()
	{
		using var w = new World();
		w.Video("Holiday.mp4");
		string o = w.Host("3", "wait 1.5", "look Local", "tap", "wait 3", "look Holid...", "tap", "wait 1.5", "show", "look InfoBack", "tap", "wait 2", "show");
		string[] shows = Shown.Each(o);
		Assert.Contains("  LR3D (0.0, 1.6, 1.5) \"左右3D\"", shows[0]);
		Assert.DoesNotContain("  LocalList (", shows[0]);
		Assert.DoesNotContain("  PlayInfo (", shows[1]);
		Assert.Contains("\"Holid...\"", shows[1]);
	}
}
