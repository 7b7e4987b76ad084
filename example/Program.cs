// The start: runs the game's frame loop from the first scene ("PrepareScene", or the scene named as
// argument) and reads one command a line from standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Invariant culture on this thread and as the default for new threads, so float.Parse
		// reads "0.5" with a dot on any machine and printed numbers use dots too.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Scenes.Register fills the clip and scene tables first, including the PrepareScene
		// builder that the next call names.
		Scenes.Register();
		PlayerLoop.realTime = true;
		PlayerLoop.LoadLevel(args.Length > 0 ? args[0] : "PrepareScene");
		PlayerLoop.Frame();
		string line;
		// The loop ends when a "quit" command sets PlayerLoop.quit or when standard input runs out
		// and ReadLine returns null; in both cases Leave runs once afterwards.
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
		PlayerLoop.Leave();
	}

	/// <summary>One command; a name may hold spaces ("show Main Camera").</summary>
	public static void Command(string line)
	{
		// At most two pieces, so the rest keeps its spaces: "show Main Camera" gives "show" and
		// "Main Camera".
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		string rest = w.Length > 1 ? w[1].Trim() : "";
		// Used by aim, which takes only the first and last pieces, so "aim 100  200" still reads
		// 100 and 200 despite the empty piece between them.
		string[] xy = rest.Split(' ');
		switch (w[0])
		{
			case "wait": PlayerLoop.Run(float.Parse(rest)); break;
			case "tap": Tap(rest); break;
			case "hold": PlayerLoop.Press(rest); PlayerLoop.Frame(); break;
			case "release": PlayerLoop.Release(rest); PlayerLoop.Frame(); break;
			case "aim": PlayerLoop.Aim(float.Parse(xy[0]), float.Parse(xy[xy.Length - 1])); PlayerLoop.Frame(); break;
			// The last word is the tag and everything before the last space is the name, so "hit
			// Copter Enemy" gives Copter and Enemy; with no space the name is empty and the whole
			// rest is the tag.
			case "hit": Hit(rest.Substring(0, Math.Max(0, rest.LastIndexOf(' '))), xy[xy.Length - 1]); break;
			case "moga": Moga(rest); break;
			case "show": Show(rest); break;
			case "pref": Pref(rest); break;
			case "quit": PlayerLoop.quit = true; break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	/// <summary>A finger down over the object's screen point, up the next frame.</summary>
	static void Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) { Console.WriteLine("no " + name); return; }
		// The object's world position becomes a pixel point through the main camera, which is the
		// form Aim takes.
		Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
		PlayerLoop.Aim(p.x, p.y);
		PlayerLoop.Press("mouse0");
		PlayerLoop.Frame();
		PlayerLoop.Release("mouse0");
		PlayerLoop.Frame();
	}

	/// <summary>A shot's particle collision: a blank projectile under the turret, where the game's
	/// emitters stand, strikes an object of that name whose collider is on.</summary>
	static void Hit(string name, string tag)
	{
		GameObject target = GameObject.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().FirstOrDefault(g => g.name == name && g.collider.enabled);
		if (target == null) { Console.WriteLine("no " + name); return; }
		Hit(target, tag);
	}
	public static void Hit(GameObject target, string tag)
	{
		GameObject projectile = new GameObject("Projectile");
		// Needs the "pivot" object with its "turet" child that Scenes.Play builds, so this works
		// in PlayScene and StoryScene.
		projectile.transform.parent = GameObject.Find("pivot").transform.FindChild("turet");
		projectile.tag = tag;
		// DontRequireReceiver lets a target that has no OnParticleCollision method take the
		// message without an error.
		target.SendMessage("OnParticleCollision", projectile, SendMessageOptions.DontRequireReceiver);
		GameObject.Destroy(projectile);
		PlayerLoop.Frame();
	}

	static void Moga(string what)
	{
		if (what == "on" || what == "off")
		{
			// Only "on" and "off" switch the connection; any other word is a button pressed for
			// one frame under the "moga " prefix that Moga_Input reads.
			Moga_Input.Connect(what == "on");
		}
		else
		{
			PlayerLoop.Press("moga " + what);
			PlayerLoop.Frame();
			PlayerLoop.Release("moga " + what);
		}
		PlayerLoop.Frame();
	}

	static void Show(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Console.WriteLine(name + ": none"); return; }
		Renderer r = go.renderer;
		TextMesh text = go.GetComponent<TextMesh>();
		string playing = string.Join(",", go.animation.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name));
		Console.WriteLine(name + ": position " + go.transform.position + ", rotation " + go.transform.eulerAngles + ", enabled " + r.enabled
			+ ", material " + r.sharedMaterial.name + ", texture " + (r.sharedMaterial.mainTexture == null ? "none" : r.sharedMaterial.mainTexture.name)
			+ ", mesh " + (go.GetComponent<MeshFilter>().mesh == null ? "none" : go.GetComponent<MeshFilter>().mesh.name)
			+ ", text \"" + (text.text != "" ? text.text : go.guiText.text) + "\", playing " + (playing == "" ? "none" : playing));
	}

	static void Pref(string key)
	{
		// The key is tried as a string first, then as an int with int.MinValue marking no int, and
		// is otherwise printed as a float.
		string value = !PlayerPrefs.HasKey(key) ? "(none)"
			: PlayerPrefs.GetString(key, null) ?? (PlayerPrefs.GetInt(key, int.MinValue) != int.MinValue ? PlayerPrefs.GetInt(key).ToString() : PlayerPrefs.GetFloat(key).ToString());
		Console.WriteLine(key + " = " + value);
	}
}
