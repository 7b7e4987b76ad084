// Stand-in for the Unity engine: the engine's components, keeping the state the scripts set and
// read (no rendering, audio or physics simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader in this stub, unlike Unity, where Shader.Find returns null
		/// for a shader it does not know.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Mesh : Object
	{
		public Mesh() { name = "Mesh"; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset = Vector2.zero;
		public int renderQueue = 2000;
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
			renderQueue = source.renderQueue;
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
		}
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (float)v : 0f; }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; else properties[propertyName] = value; }
		public Color GetColor(string propertyName) { object v; return propertyName == "_Color" ? color : properties.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public Texture GetTexture(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Texture)v : null; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared, instance;
		public bool isVisible { get; internal set; }
		/// <summary>The renderer's own copy, made from the shared material on first use.</summary>
		public Material material
		{
			get
			{
				if (instance == null || !ReferenceEquals(instance, shared)) { instance = new Material(shared ?? new Material((Shader)null)); shared = instance; }
				return instance;
			}
			set { shared = instance = value; }
		}
		public Material sharedMaterial
		{
			// Never null in this stub, which makes an empty material on first read, unlike Unity,
			// where a renderer with no material gives null.
			get { return shared ?? (shared = new Material((Shader)null)); }
			set { shared = value; instance = null; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collision
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0f; }
		public void Pause() { isPlaying = false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public float characterSize = 1f;
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material((Shader)null)); } set { mat = value; } }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.white;
	}

	/// <summary>Particles are kept as data: emitted at the system's position along its forward
	/// direction, moved by their velocity and dropped when their lifetime ends.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float rotation;
			public float lifetime;
			public float startLifetime;
		}

		List<Particle> particles = new List<Particle>();
		public float startSpeed = 5f;
		public float startRotation;
		public float startLifetime = 5f;
		public float gravityModifier;
		public bool isPlaying { get; private set; }
		public int particleCount { get { return particles.Count; } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				particles.Add(new Particle { position = transform.position, velocity = transform.forward * startSpeed, rotation = startRotation * Mathf.Rad2Deg, lifetime = startLifetime, startLifetime = startLifetime });
			}
		}
		public int GetParticles(Particle[] buffer)
		{
			int n = Math.Min(buffer.Length, particles.Count);
			particles.CopyTo(0, buffer, 0, n);
			return n;
		}
		public void SetParticles(Particle[] buffer, int size)
		{
			particles = new List<Particle>(buffer.AsSpan(0, size).ToArray());
		}
		internal void Step(float dt)
		{
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				p.lifetime -= dt;
				p.position = p.position + p.velocity * dt;
				if (p.lifetime <= 0f) particles.RemoveAt(i);
				else particles[i] = p;
			}
		}
		internal override Component CopyFor(GameObject owner)
		{
			ParticleSystem c = (ParticleSystem)base.CopyFor(owner);
			c.particles = new List<Particle>();
			return c;
		}
	}

	/// <summary>The legacy emitter: counts what it emits.</summary>
	public class ParticleEmitter : Component
	{
		public int emitted;
		public void Emit(int count) { emitted += count; }
	}

	/// <summary>Orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		/// <summary>
		/// This stub finds the object named Main Camera and adds a Camera to it if it has none,
		/// unlike Unity, which returns the first enabled camera tagged MainCamera and adds nothing.
		/// </summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.Find("Main Camera");
				return go == null ? null : (go.camera ?? go.AddComponent<Camera>());
			}
		}
		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0.3f)), Vector3.forward); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }

	public class AnimationState
	{
		internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		internal bool justStarted;
		internal int plays;
		public string name;
		public float speed = 1f;
		public float time;
		public float length = 1f;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Default;
		public int layer;
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
		internal AnimationState Copy()
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.enabled = false;
			return s;
		}
	}

	/// <summary>Legacy animation: states by clip name that run forwards or backwards with their speed,
	/// stop at their ends and send their clip's events when playback passes them.</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> queued = new List<string>();
		public WrapMode wrapMode = WrapMode.Default;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = PlayerLoop.MakeState(name);
				return s;
			}
		}
		public bool isPlaying { get { foreach (var s in states.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }

		/// <summary>
		/// Plays nothing and returns false in this stub, unlike Unity, which plays the default
		/// clip.
		/// </summary>
		public bool Play() { return false; }
		public bool Play(string animation)
		{
			foreach (var s in states.Values) if (s.name != animation) s.enabled = false;
			AnimationState state = this[animation];
			state.enabled = true;
			state.justStarted = true;
			state.plays++;
			return true;
		}
		public void PlayQueued(string animation, QueueMode mode)
		{
			if (mode == QueueMode.PlayNow || !isPlaying) Play(animation);
			else queued.Add(animation);
		}
		public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.time = 0f; } queued.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0f; }
		public void Rewind() { foreach (var s in states.Values) s.time = 0f; }
		public void Rewind(string name) { this[name].time = 0f; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Sample applies the current state of the
		/// enabled animations to the object.
		/// </summary>
		public void Sample() { }
		public System.Collections.IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }

		internal void Step(float dt)
		{
			foreach (AnimationState s in new List<AnimationState>(states.Values))
			{
				if (!s.enabled) continue;
				float before = s.time, after = before + dt * s.speed;
				bool ended = false;
				int plays = s.plays;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (after >= s.length && s.speed > 0 && mode != WrapMode.ClampForever && mode != WrapMode.Loop) { after = s.length; ended = true; }
				if (after <= 0 && s.speed < 0 && mode != WrapMode.Loop) { after = 0; ended = true; }
				s.time = after;
				foreach (var e in s.events)
				{
					float lo = Math.Min(before, after), hi = Math.Max(before, after);
					if (e.Key >= lo && e.Key <= hi && (e.Key != before || s.justStarted)) gameObject.SendMessage(e.Value);
				}
				s.justStarted = false;
				if (mode == WrapMode.Loop && s.length > 0) s.time = Mathf.Repeat(s.time, s.length);
				if (ended && s.plays == plays) { s.enabled = false; s.time = 0f; }
			}
			if (queued.Count > 0 && !isPlaying) { string next = queued[0]; queued.RemoveAt(0); Play(next); }
		}
		internal override Component CopyFor(GameObject owner)
		{
			Animation c = (Animation)base.CopyFor(owner);
			c.states = new Dictionary<string, AnimationState>();
			foreach (var pair in states) c.states[pair.Key] = pair.Value.Copy();
			c.queued = new List<string>();
			return c;
		}
	}
}
