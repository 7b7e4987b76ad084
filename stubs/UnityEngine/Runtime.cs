// Stand-in for the Unity engine: time, input, scenes, prefs, resources, web fetches, the phone's
// activity and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, yieldedAtEnd;
		internal object wait;
		internal float resumeAt;
		internal int yieldFrame;
	}

	public static class Time
	{
		internal static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, unlike Unity, which reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always 2048 here, unlike Unity, which reports the device's memory in megabytes.
		/// </summary>
		public static int systemMemorySize { get { return 2048; } }
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return PlayerLoop.loadedLevelName; } }
		public static void LoadLevel(string name) { PlayerLoop.pendingLevel = name; }
		public static void Quit() { PlayerLoop.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { PlayerLoop.Write(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogError(object message) { PlayerLoop.Write("Error: " + message); }
		public static void LogException(Exception exception) { PlayerLoop.Write("Exception: " + exception); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Keys, mouse and touches as the example's commands and the tests set them through
	/// PlayerLoop; a change shows from the next frame on.</summary>
	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static Vector3 mouse;
		static Vector2 lastTouch;
		static Touch[] touchArray = new Touch[0];
		public static bool multiTouchEnabled;

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString().ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLowerInvariant()); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(key.ToString().ToLowerInvariant()); }
		public static bool GetMouseButton(int button) { return GetKey("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse" + button); }
		/// <summary>No stick is moved here: every axis rests at 0.</summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static int touchCount { get { return touchArray.Length; } }
		public static Touch[] touches { get { return (Touch[])touchArray.Clone(); } }

		/// <summary>A phone's finger follows mouse button 0.</summary>
		internal static void MakeTouches()
		{
			Vector2 p = mouse;
			TouchPhase phase;
			if (down.Contains("mouse0")) phase = TouchPhase.Began;
			else if (up.Contains("mouse0")) phase = TouchPhase.Ended;
			else if (held.Contains("mouse0")) phase = p == lastTouch ? TouchPhase.Stationary : TouchPhase.Moved;
			else { touchArray = new Touch[0]; return; }
			touchArray = new[] { new Touch { position = p, phase = phase } };
			lastTouch = p;
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}

	public static class Physics
	{
		/// <summary>Enabled colliders are boxes of the object's position and scale; the nearest hit wins.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				if (!go.inScene || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled || col.destroyed) continue;
					float t;
					if (HitsBox(ray, go.transform.position, go.transform.lossyScale, out t) && t <= distance && t < best)
					{
						best = t;
						hitInfo = new RaycastHit { collider = col, distance = t, point = ray.origin + ray.direction * t };
					}
				}
			}
			return best != float.MaxValue;
		}
		static bool HitsBox(Ray ray, Vector3 center, Vector3 size, out float hit)
		{
			float tMin = 0f, tMax = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] c = { center.x, center.y, center.z }, h = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
			hit = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < c[i] - h[i] || o[i] > c[i] + h[i]) return false;
					continue;
				}
				float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return false;
			}
			hit = tMin;
			return true;
		}
	}

	/// <summary>Saved to the file that the PLAYERPREFS_FILE setting names (playerprefs.txt by default),
	/// so progress outlives a run as on a phone.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		internal static string file;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(Path())) return values;
				foreach (string line in File.ReadAllLines(Path()))
				{
					string[] f = line.Split('\t');
					if (f.Length != 3) continue;
					string key = Unescape(f[1]), value = Unescape(f[2]);
					values[key] = f[0] == "i" ? (object)int.Parse(value, CultureInfo.InvariantCulture) : f[0] == "f" ? (object)float.Parse(value, CultureInfo.InvariantCulture) : value;
				}
				return values;
			}
		}
		static string Path() { return file ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
		internal static void Reload() { values = null; }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save()
		{
			var lines = Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			File.WriteAllLines(Path(), lines);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// <summary>A file under the Resources folder beside the build is a TextAsset; missing art is a
		/// blank texture named after its path.</summary>
		public static Object Load(string path)
		{
			string full = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = System.IO.Path.GetDirectoryName(full);
			if (Directory.Exists(dir))
			{
				foreach (string f in Directory.GetFiles(dir, System.IO.Path.GetFileName(full) + ".*"))
				{
					byte[] data = File.ReadAllBytes(f);
					return new TextAsset { name = System.IO.Path.GetFileNameWithoutExtension(f), bytes = data, text = System.Text.Encoding.UTF8.GetString(data) };
				}
			}
			// A path with no matching file gives this blank 64x64 texture, unlike Unity, which
			// returns null for an asset it can't find; any matching file, whatever its type, comes
			// back as a TextAsset.
			return new Texture2D(64, 64) { name = path };
		}
		/// <summary>
		/// Does nothing and returns nothing here, unlike Unity, which frees unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Caching
	{
		/// <summary>
		/// Always true here, unlike Unity, where the cache may not be ready yet.
		/// </summary>
		public static bool ready { get { return true; } }
	}

	/// <summary>A loaded bundle: the same files can't be loaded again until it is unloaded.</summary>
	public class AssetBundle : Object
	{
		internal static readonly HashSet<string> loaded = new HashSet<string>();
		internal string url;
		public Object mainAsset { get; internal set; }
		public void Unload(bool unloadAllLoadedObjects)
		{
			loaded.Remove(url);
			if (unloadAllLoadedObjects) mainAsset = null;
		}
	}

	/// <summary>Really fetches the URL on a background task and keeps it in a cache folder
	/// (UNITY_CACHE_DIR); the UNITY_BUNDLE_HOST setting points the host at another machine.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<byte[]> task;
		readonly string url;

		WWW(Task<byte[]> task, string url) { this.task = task; this.url = url; }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string dir = Environment.GetEnvironmentVariable("UNITY_CACHE_DIR") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-www-cache");
			string key = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(url + "@" + version)));
			string cached = System.IO.Path.Combine(dir, key);
			return new WWW(Task.Run(async () =>
			{
				if (File.Exists(cached)) return File.ReadAllBytes(cached);
				byte[] data = await http.GetByteArrayAsync(Redirect(url));
				Directory.CreateDirectory(dir);
				File.WriteAllBytes(cached, data);
				return data;
			}), url);
		}
		static string Redirect(string url)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_BUNDLE_HOST");
			Uri u;
			if (string.IsNullOrEmpty(host) || !Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
			return host.TrimEnd('/') + u.PathAndQuery;
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error
		{
			get
			{
				if (!task.IsFaulted) return null;
				Exception e = task.Exception.GetBaseException();
				return e.Message;
			}
		}
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : null; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (bytes == null) return null;
				if (!AssetBundle.loaded.Add(url))
				{
					Debug.LogError("The AssetBundle '" + url + "' can't be loaded because another AssetBundle with the same files is already loaded.");
					return null;
				}
				// The bytes are not read as a bundle: mainAsset is a TextAsset that holds them,
				// unlike Unity, which loads the assets stored in the bundle.
				return new AssetBundle { name = "bundle", url = url, mainAsset = new TextAsset { name = "mainAsset", bytes = bytes, text = System.Text.Encoding.UTF8.GetString(bytes) } };
			}
		}
		public void Dispose() { }
	}

	/// <summary>The phone's activity: each Call is logged.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string javaName;
		public AndroidJavaObject(string className) { javaName = className; }
		/// <summary>
		/// Only logs the call, and no Java method runs, unlike Unity on Android.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject " + javaName + ".Call(" + string.Join(", ", new object[] { methodName }.Concat(args).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
		/// <summary>
		/// Gives a new logging object named after the field, whatever T is, instead of reading a
		/// Java static field.
		/// </summary>
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(javaName + "." + fieldName); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
