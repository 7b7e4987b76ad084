// Stand-in for the Unity engine: the frame loop that the example drives. It loads the scenes that
// the example registers, wakes and updates the behaviours, runs coroutines, invokes, animations,
// visibility and destroys, and takes the input that the example and the tests give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal sealed class Pending
		{
			public readonly MonoBehaviour owner;
			public readonly string method;
			public readonly float at;
			public Pending(MonoBehaviour owner, string method, float at) { this.owner = owner; this.method = method; this.at = at; }
		}
		sealed class Clip
		{
			public float length;
			public string function;
			public float eventTime;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<string> destroyedNames = new HashSet<string>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<Action> input = new List<Action>();
		static bool settingUp;
		internal static string pendingLevel;
		internal static string loadedLevelName = "";

		/// <summary>Everything the game logged, in order.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>When set, each frame lasts 1/35 s of real time, as on a phone.</summary>
		public static bool realTime;

		internal static void Write(string line)
		{
			log.Add(line);
			Console.WriteLine(line);
		}

		public static void RegisterScene(string name, Action setUp) { scenes[name] = setUp; }
		/// <summary>A clip's length and the function its animation event calls at eventTime.</summary>
		public static void RegisterClip(string name, float length, string function = null, float eventTime = 0f)
		{
			clips[name] = new Clip { length = length, function = function, eventTime = eventTime };
		}
		/// <summary>A prefab for an inspector field: outside the scene, only copied in.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}
		public static void LoadLevel(string name) { pendingLevel = name; }

		/// <summary>Clears the scene, time, input and log, and reads the prefs from the given file.</summary>
		public static void Reset(string prefsFile)
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); destroyedNames.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); input.Clear(); log.Clear(); AssetBundle.loaded.Clear();
			Input.held.Clear(); Input.EndFrame(); Input.mouse = Vector3.zero; Input.MakeTouches();
			pendingLevel = null; loadedLevelName = ""; quit = false;
			Time.time = 0; Time.frameCount = 0; Time.timeScale = 1f;
			PlayerPrefs.file = prefsFile;
			PlayerPrefs.Reload();
		}

		/// <summary>The player leaves the game: the scene's behaviours are paused, then the prefs written.</summary>
		public static void Leave()
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", true, true);
			PlayerPrefs.Save();
		}

		// Input, applied at the start of the next frame.
		public static void Press(string key) { input.Add(() => { if (Input.held.Add(key)) Input.down.Add(key); }); }
		public static void Release(string key) { input.Add(() => { if (Input.held.Remove(key)) Input.up.Add(key); }); }
		public static void Aim(float x, float y) { input.Add(() => Input.mouse = new Vector3(x, y, 0)); }

		/// <summary>Runs frames for the given seconds of game time at full speed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 35f);
			for (int i = 0; i < frames && !quit; i++) Frame();
		}

		public static void Frame()
		{
			double frameEnd = Time.clock.Elapsed.TotalSeconds + 1.0 / 35.0;
			Time.frameCount++;
			foreach (Action a in input.ToArray()) a();
			input.Clear();
			Input.MakeTouches();
			if (pendingLevel != null) Load();
			// Each frame advances time by timeScale/35 here, so with timeScale 1 a frame always
			// lasts about 0.0286 s, unlike Unity, where deltaTime is the measured length of the
			// previous frame.
			Time.deltaTime = Time.timeScale / 35f;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour b in Behaviours()) if (!b.awoken) Wake(b);
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.enabled || b.started || b.destroyed) continue;
				b.started = true;
				Message(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled && b.started && !b.IsDestroyed) Message(b, "Update");
			RunRoutines(false);
			foreach (Pending p in invokes.ToArray())
			{
				if (p.at > Time.time || !invokes.Contains(p)) continue;
				invokes.Remove(p);
				if (!p.owner.IsDestroyed) Message(p.owner, p.method);
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled && b.started && !b.IsDestroyed) Message(b, "LateUpdate");
			foreach (GameObject go in SceneObjects())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Animation && ((Animation)c).enabled && !go.destroyed) ((Animation)c).Step(Time.deltaTime);
					if (c is ParticleSystem) ((ParticleSystem)c).Step(Time.deltaTime);
				}
			}
			Visibility();
			RunRoutines(true);
			foreach (var d in destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			if (realTime)
			{
				double wait = frameEnd - Time.clock.Elapsed.TotalSeconds;
				if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
		}

		static void Load()
		{
			string name = pendingLevel;
			pendingLevel = null;
			Action setUp;
			if (!scenes.TryGetValue(name, out setUp))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in objects.ToArray()) if (!go.transform.root.gameObject.kept && !go.transform.root.gameObject.prefab) DestroyNow(go);
			destroyedNames.Clear();
			loadedLevelName = name;
			Debug.Log("Scene " + name);
			settingUp = true;
			try { setUp(); }
			finally { settingUp = false; }
			foreach (MonoBehaviour b in Behaviours()) Wake(b);
		}

		internal static List<GameObject> SceneObjects() { return objects.Where(go => go.inScene && go.activeInHierarchy).ToList(); }
		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects()) foreach (Component c in go.components) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static bool MadeOnAccess(Type t)
		{
			return t == typeof(Renderer) || t == typeof(MeshRenderer) || t == typeof(Animation) || t == typeof(AudioSource) || t == typeof(ParticleSystem) || t == typeof(Collider)
				|| t == typeof(TextMesh) || t == typeof(MeshFilter) || t == typeof(GUIText) || t == typeof(GUITexture) || t == typeof(TrailRenderer) || t == typeof(ParticleEmitter);
		}

		internal static AnimationState MakeState(string name)
		{
			Clip clip;
			var s = new AnimationState { name = name };
			if (clips.TryGetValue(name, out clip))
			{
				s.length = clip.length;
				if (clip.function != null) s.events.Add(new KeyValuePair<float, string>(clip.eventTime, clip.function));
			}
			return s;
		}

		internal static void Wake(MonoBehaviour b)
		{
			// While a scene's set-up action runs, Awake is held back and is sent to the scene's
			// behaviours once set-up ends, unlike Unity, which calls Awake as each active object
			// is created.
			if (b.awoken || settingUp || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Message(b, "Awake");
		}

		/// <summary>A copy for Instantiate: a fresh instance with the public fields of the original.</summary>
		internal static MonoBehaviour CopyBehaviour(MonoBehaviour b)
		{
			// Only public fields are copied, unlike Unity's Instantiate, which copies serialized
			// fields, including private ones marked SerializeField, and skips public ones marked
			// NonSerialized.
			MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(b.GetType(), true);
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) f.SetValue(copy, f.GetValue(b));
			}
			copy.enabled = b.enabled;
			return copy;
		}

		// Messages are found by name on the most derived class first, private and inherited ones too.
		static MethodInfo Find(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + (withArg ? "/1" : "/0");
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToList();
				if (candidates.Count == 0) continue;
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? candidates[0];
				break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the named method and returns what it returned; found tells whether it exists.</summary>
		internal static object Invoke(MonoBehaviour b, string name, object arg, out bool found)
		{
			MethodInfo m = Find(b.GetType(), name, arg != null);
			found = m != null;
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object v = arg;
				if (v != null && !pt.IsInstanceOfType(v) && v is IConvertible && typeof(IConvertible).IsAssignableFrom(pt)) v = Convert.ChangeType(v, pt, CultureInfo.InvariantCulture);
				if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
				args = new[] { v };
			}
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		internal static object Invoke(MonoBehaviour b, string name, object arg) { bool found; return Invoke(b, name, arg, out found); }

		/// <summary>A message: an IEnumerator result runs as a coroutine. Returns whether it was received.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			bool found;
			object result = Invoke(b, name, arg, out found);
			if (result is IEnumerator) StartRoutine(b, (IEnumerator)result, null);
			return found;
		}
		static void Message(MonoBehaviour b, string name) { Call(b, name, null, false); }

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = name };
			routines.Add(c);
			Step(c, false);
			return c;
		}
		static void Step(Coroutine c, bool atEnd)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.done)
			{
				c.done = true;
				routines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			c.yieldedAtEnd = atEnd;
			c.wait = y;
			if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) c.wait = StartRoutine(c.owner, (IEnumerator)y, null);
		}
		static bool Ready(Coroutine c, bool atEnd)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return atEnd && (c.yieldFrame < Time.frameCount || !c.yieldedAtEnd);
			if (atEnd || c.yieldFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}
		static void RunRoutines(bool atEnd)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.IsDestroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					routines.Remove(c);
				}
				else if (Ready(c, atEnd)) Step(c, atEnd);
			}
		}
		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.owner != (object)owner || (name != null && c.methodName != name)) continue;
				c.done = true;
				routines.Remove(c);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		static void DestroyNow(Object obj)
		{
			if (obj.IsDestroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			if (go.inScene) destroyedNames.Add(go.name);
			Transform parent = go.transform.parent;
			if (parent != null) parent.destroyedChildren.Add(go.name);
			go.transform.SetParentKeepLocal(null);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
			invokes.RemoveAll(p => p.owner.gameObject == (object)go);
		}

		static void Visibility()
		{
			// Visibility is a box test of position and lossy scale against the orthographic view
			// of the active object named Main Camera, unlike Unity, which tests renderer bounds
			// against each camera's view; with no such camera, no visibility message is sent.
			GameObject cam = objects.FirstOrDefault(go => go.name == "Main Camera" && go.inScene && go.activeInHierarchy);
			Camera camera = cam == null ? null : cam.camera;
			if (camera == null) return;
			Vector3 c = camera.transform.position;
			float halfH = camera.orthographicSize, halfW = halfH * camera.aspect;
			foreach (GameObject go in SceneObjects())
			{
				Renderer r = go.components.OfType<Renderer>().FirstOrDefault();
				if (r == null) continue;
				Vector3 p = go.transform.position, s = go.transform.lossyScale;
				bool visible = r.enabled && Math.Abs(p.x - c.x) <= halfW + Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) <= halfH + Math.Abs(s.y) / 2;
				if (visible == r.isVisible) continue;
				r.isVisible = visible;
				go.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
