// The example that plays Unity's part: loads the levels the scripts ask for, runs their frames in
// real time and reads typed commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	[DllImport("Plugin_20")]
	static extern void set_q(float x, float y, float z, float w);

	public static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.WriteLine("usage: host 0|1|2|3|oem|demos|movies|playtest|account USER PASSWORD");
			return 2;
		}
		// Empty when only the level is given; AccountRun reads it.
		Levels.Args = args[1..];
		// Faces straight ahead before the first level is built, when no VFGyro need exist yet and
		// Head takes the pivot as 0.
		Head(Quaternion.identity);
		// Set before Build so that levels asked for during the first build also come through
		// Levels.
		Engine.LevelLoader = Levels.Load;
		Levels.Build(args[0]);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Split once, so everything after the first space is one argument, e.g. a caption with
			// spaces for tap or look.
			string[] w = line.Trim().Split(' ', 2);
			if (w[0] == "") continue;
			Console.WriteLine("> " + line.Trim());
			string arg = w.Length > 1 ? w[1] : null;
			switch (w[0])
			{
				// Invariant culture, so "0.5" parses alike in every locale.
				case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "look": LookAt(arg); break;
				case "tap": Tap(arg); break;
				// Named as in KeyCode, e.g. "key Escape"; one zero-time frame follows so the
				// scripts can see the press.
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Engine.Run(0); break;
				case "background": Engine.Focus(false); Engine.Run(0); break;
				case "foreground": Engine.Focus(true); Engine.Run(0); break;
				case "show": Show(); break;
				// Returns at once, without the "application quit" line that is printed when a
				// script asked to quit.
				case "quit": return 0;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		if (Engine.QuitRequested) Console.WriteLine("application quit");
		return 0;
	}

	static string Text(GameObject go)
	{
		TextMesh tm = go.GetComponent<TextMesh>();
		Text t = go.GetComponent<Text>();
		// A TextMesh wins over a UI Text; null when there is neither.
		return tm != null ? tm.text : t != null ? t.text : null;
	}

	// An active object by its name, else by the text it shows.
	static GameObject Find(string target)
	{
		// A text match counts only when no active object has that name; inactive objects never
		// match.
		foreach (GameObject go in Engine.Objects) if (go.activeInHierarchy && go.name == target) return go;
		foreach (GameObject go in Engine.Objects) if (go.activeInHierarchy && Text(go) == target) return go;
		Console.WriteLine("no active object " + target);
		return null;
	}

	static bool OnGaze(GameObject target)
	{
		// True when either object lies on the other's parent chain, so gaze on Play counts for
		// ControlPanel and gaze on ControlPanel counts for Play.
		for (GameObject g = VFCrossHair.rayHitObject; g != null; g = g.transform.parent ? g.transform.parent.gameObject : null)
			if (g == target) return true;
		for (Transform t = target.transform; t != null; t = t.parent)
			if (t.gameObject == VFCrossHair.rayHitObject) return true;
		return false;
	}

	// Sets the head sensor so that VFGyro turns the head to this rotation: the inverse of its
	// mapping from the sensor's axes, its landscape turn and its recentred yaw.
	static void Head(Quaternion want)
	{
		Vector3 e = want.eulerAngles;
		float pivot = VFGyro.Exists() ? VFGyro.Find()._y : 0;
		// With want the identity and pivot 0, o is the inverse of a 90° turn about x, (-0.707, 0,
		// 0, 0.707), so set_q gets (0, -0.707, 0, 0.707).
		Quaternion o = Quaternion.Inverse(Quaternion.Euler(90, 0, 0)) * Quaternion.Euler(e.x, e.y + pivot, e.z);
		set_q(-o.y, o.x, o.z, o.w);
	}

	// Turns the head through the head sensor until the gaze is on the target.
	static void LookAt(string name)
	{
		GameObject target = Find(name);
		if (target == null) return;
		// Up to ten tries; Camera.main is read afresh each time, so the aim starts from where the
		// camera is after the last turn.
		for (int i = 0; i < 10; i++)
		{
			Camera cam = Camera.main;
			Head(Quaternion.LookRotation(target.transform.position - cam.transform.position));
			Engine.Run(0);
			Engine.Run(0);
			if (OnGaze(target)) { Console.WriteLine("gaze on " + VFCrossHair.rayHitObject.name); return; }
		}
		Console.WriteLine("gaze not on " + name + (VFCrossHair.rayHitObject ? " but on " + VFCrossHair.rayHitObject.name : ""));
	}

	static void Tap(string name)
	{
		Vector3 p = new Vector3(Screen.width / 2f, Screen.height / 2f);
		if (name != null)
		{
			GameObject target = Find(name);
			if (target == null) return;
			// A named target is tapped at its screen point, which WorldToScreenPoint does not
			// clamp to the screen.
			p = Camera.main.WorldToScreenPoint(target.transform.position);
		}
		Input.PressMouse(p);
		Engine.Run(0);
	}

	static void Show()
	{
		Console.WriteLine("level: " + Application.loadedLevel);
		Console.WriteLine("gaze: " + (VFCrossHair.rayHitObject ? VFCrossHair.rayHitObject.name : "none"));
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			// Scale, turn and layer are added only when they are not one, zero and 0.
			string s = "  " + go.name + " " + go.transform.position;
			if (go.transform.lossyScale != Vector3.one) s += " scale " + go.transform.lossyScale;
			if (go.transform.eulerAngles != Vector3.zero) s += " turned " + go.transform.eulerAngles;
			if (go.layer != 0) s += " layer " + go.layer;
			string text = Text(go);
			if (text != null) s += " \"" + text + "\"";
			Renderer r = go.GetComponent<Renderer>();
			// Taken from the TextMesh, else the UI Text, else the sprite, else the material; white
			// is left out.
			Color? colour = go.GetComponent<TextMesh>()?.color ?? go.GetComponent<Text>()?.color ?? (r is SpriteRenderer ? ((SpriteRenderer)r).color : r?.sharedMaterial?.color);
			if (colour.HasValue && !colour.Equals(Color.white)) s += " colour " + colour;
			if (r is SpriteRenderer && ((SpriteRenderer)r).sprite != null) s += " [" + ((SpriteRenderer)r).sprite.name + "]";
			else if (r != null && r.sharedMaterial != null && r.sharedMaterial.mainTexture != null && !string.IsNullOrEmpty(r.sharedMaterial.mainTexture.name)) s += " [" + r.sharedMaterial.mainTexture.name + "]";
			Behaviour light = go.GetComponent<Light>() ?? (Behaviour)go.GetComponent<Projector>();
			if (light != null) s += light.enabled ? " light on" : " light off";
			MeshFilter mf = go.GetComponent<MeshFilter>();
			Vector2[] uv = mf != null ? mf.mesh.uv : null;
			// Min-max of the UVs, x then y, e.g. "0-0.5 0-1" when x covers the left half.
			if (uv != null) s += " uv " + uv.Min(v => v.x) + "-" + uv.Max(v => v.x) + " " + uv.Min(v => v.y) + "-" + uv.Max(v => v.y);
			Camera c = go.GetComponent<Camera>();
			// Only enabled cameras are shown, with the target size when they render into a
			// texture.
			if (c != null && c.enabled) s += " camera fov " + c.fieldOfView + " mask " + c.cullingMask + (c.targetTexture != null ? " into " + c.targetTexture.width + "x" + c.targetTexture.height : "");
			VFEye eye = go.GetComponent<VFEye>();
			if (eye != null && eye.mat != null) s += " lens " + eye.glass_type + " " + eye.mat.shader.name;
			Console.WriteLine(s);
		}
		foreach (string label in GUILayout.labels) Console.WriteLine("  GUI: " + label);
	}
}
