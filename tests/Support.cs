// Test helpers: runs the host as a user would (a process fed typed commands), the server stand-in on a
// free port of this machine, and a world of its own for each run (storage, saved choices).
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

public sealed class World : IDisposable
{
	public readonly string Dir = Directory.CreateTempSubdirectory("cinema-test").FullName;
	public string Storage => Path.Combine(Dir, "storage");
	public string Prefs => Path.Combine(Dir, "prefs");
	public string Server, SdkEnv, InstalledApps;

	public World() { Directory.CreateDirectory(Storage); }

	public void Save(string glass, string graphic) => File.WriteAllText(Prefs, $"glass_type\t{glass}\ngraphic_type\t{graphic}\n");

	// Runs `host START` with these commands on its standard input; returns all it printed.
	public string Host(string start, params string[] commands)
	{
		var psi = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "host.dll")}\" {start}")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = Dir,
		};
		psi.Environment["PLAYERPREFS"] = Prefs;
		psi.Environment["EXTERNAL_STORAGE"] = Storage;
		psi.Environment["WWW_SERVER"] = Server ?? "http://127.0.0.1:" + FreePort();
		psi.Environment["SDK_ENV"] = SdkEnv;
		psi.Environment["ANDROID_INSTALLED_APPS"] = InstalledApps;
		psi.Environment.Remove("UNITY_PLATFORM");
		using var p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		var output = p.StandardOutput.ReadToEndAsync();
		foreach (var c in commands) p.StandardInput.WriteLine(c);
		p.StandardInput.WriteLine("quit");
		if (!p.WaitForExit(120_000)) { p.Kill(true); throw new TimeoutException(output.Result); }
		return output.Result + err.Result;
	}

	// A video file as the decoder reads it: an MP4 header with the duration and the frame size.
	public string Video(string relative, int ms = 20000, int width = 1280, int height = 720)
	{
		string path = Path.Combine(Storage, relative);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		byte[] Box(string type, params byte[][] parts)
		{
			var body = parts.SelectMany(b => b).ToArray();
			return BitConverter.GetBytes(IPAddress.HostToNetworkOrder(8 + body.Length)).Concat(System.Text.Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
		}
		byte[] Ints(params int[] v) => v.SelectMany(i => BitConverter.GetBytes(IPAddress.HostToNetworkOrder(i))).ToArray();
		var mvhd = Box("mvhd", Ints(0, 0, 0, 1000, ms), new byte[80]);
		var tkhd = Box("tkhd", Ints(0, 0, 0, 1, 0, ms), new byte[52], Ints(width << 16, height << 16));
		File.WriteAllBytes(path, Box("ftyp", Ints(0x69736f6d, 0)).Concat(Box("moov", mvhd, Box("trak", tkhd))).ToArray());
		return path;
	}

	public static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Dispose() { try { Directory.Delete(Dir, true); } catch (IOException) { } }
}

// The server stand-in on a free port of 127.0.0.1, serving its data, or the files of dataDir first.
public sealed class Server : IDisposable
{
	readonly Process p;
	public readonly string Url;

	public Server(string version = null)
	{
		int port = World.FreePort();
		Url = "http://127.0.0.1:" + port;
		string args = $"\"{Path.Combine(AppContext.BaseDirectory, "Server.dll")}\" {port}";
		if (version != null)
		{
			string dir = Directory.CreateTempSubdirectory("cinema-server").FullName;
			File.WriteAllText(Path.Combine(dir, "version.info"), version);
			args += $" \"{dir}\"";
		}
		p = Process.Start(new ProcessStartInfo("dotnet", args) { RedirectStandardOutput = true });
		if (p.StandardOutput.ReadLine()?.StartsWith("listening") != true) throw new Exception("server did not start");
	}

	public void Dispose() { p.Kill(true); p.WaitForExit(); }
}

public static class Shown
{
	// What each `show` printed, in order.
	public static string[] Each(string output) => output.Split("> show").Skip(1).ToArray();

	// The last line that `show` printed for the object of this name.
	public static string Of(string output, string name) =>
		output.Split('\n').LastOrDefault(l => l.StartsWith("  " + name + " (")) ?? "";
}
