// Jobs 13 and 14: the online catalogue's testcase and the account client, against the server stand-in.
public class OnlineTests
{
	/// <summary>
	/// The movies start prints each list entry as key:value lines.
	/// </summary>
	[Fact]
	public void CatalogueListsArePrinted()
	{
		using var w = new World();
		using var s = new Server();
		w.Server = s.Url;
		string o = w.Host("movies", "wait 2");
		Assert.Contains("title:绿箭侠 第一季\nthumb_url:http://video.example/thumbs/arrow-s1.jpg", o);
		Assert.Contains("Episod:绿箭侠 第一季 第1集\nurl:http://video.example/arrow/s1/e01.mp4", o);
		Assert.Contains("title:十万个冷笑话 第1集", o);
		Assert.Contains("urlhttp://video.example/jokes/e01.mp4", o);
	}

	/// <summary>
	/// Both runs share one Server process, so the second finds bob already registered and rejects
	/// the other password.
	/// </summary>
	[Fact]
	public void AccountHandsEachResultToItsCallback()
	{
		using var w = new World();
		using var s = new Server();
		w.Server = s.Url;
		string o = w.Host("account bob secret", "wait 1.5");
		Assert.Contains("register: OK\nlogin: OK\nheartbeat: OK", o);
		o = w.Host("account bob wrong", "wait 1.5");
		Assert.Contains("register: user exists\nlogin: wrong password", o);
	}

	/// <summary>
	/// No Server is set, so Host points WWW_SERVER at a free port with nothing listening, and every
	/// account call is expected to report Connection refused.
	/// </summary>
	[Fact]
	public void FailedAccountRequestHandsOnTheError()
	{
		using var w = new World();
		string o = w.Host("account bob secret", "wait 1.5");
		Assert.Contains("Login Failed:Connection refused", o);
		Assert.Contains("register: Connection refused", o);
		Assert.Contains("login: Connection refused", o);
		Assert.Contains("heartbeat: Connection refused", o);
	}
}
