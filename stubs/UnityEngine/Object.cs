// Stand-in for the Unity engine: objects, game objects and components, with the engine's rules for
// instantiating, destroying (a destroyed object equals null) and finding them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool IsDestroyed { get { return destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && IsDestroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Deep copy of a game object (or of the object a component sits on) with its children
		/// and components; the copy's behaviours are woken at once.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = GameObjectOf(original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CopyTree(null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (var pair in map)
			{
				if (pair.Value is MonoBehaviour) Remap((MonoBehaviour)pair.Value, map);
			}
			if (copy.activeInHierarchy)
			{
				foreach (var b in copy.GetComponentsInChildren<MonoBehaviour>()) PlayerLoop.Wake(b);
			}
			return original is GameObject ? copy : map[original];
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = GameObjectOf(o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}
		static void Remap(MonoBehaviour b, Dictionary<Object, Object> map)
		{
			foreach (var f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Object v = f.GetValue(b) as Object;
				if (!ReferenceEquals(v, null) && map.ContainsKey(v)) f.SetValue(b, map[v]);
			}
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			// This stub marks the root of any object it is given, unlike Unity, which only keeps
			// root objects and just warns for a child.
			if (IsNull(target)) return;
			GameObjectOf(target).transform.root.gameObject.kept = true;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			return PlayerLoop.SceneObjects().SelectMany(go => new Object[] { go }.Concat(go.components)).Where(o => type.IsInstanceOfType(o) && !o.IsDestroyed).ToArray();
		}
		static GameObject GameObjectOf(Object o) { return o is GameObject ? (GameObject)o : ((Component)o).gameObject; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool IsDestroyed { get { return destroyed || gameObject == null; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }

		/// <summary>The copy made for Instantiate; engine components copy their settings.</summary>
		internal virtual Component CopyFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, kept;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		internal GameObject(string name, Transform parent)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (parent != null) transform.SetParentKeepLocal(parent);
			PlayerLoop.objects.Add(this);
		}

		internal bool inScene { get { return !transform.root.gameObject.prefab && !destroyed; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)c;
			// A missing component of a kind PlayerLoop.MadeOnAccess names is added blank in this
			// stub, unlike Unity, which returns null.
			if (PlayerLoop.MadeOnAccess(typeof(T))) return AddComponent<T>();
			return null;
		}
		public T AddComponent<T>() where T : Component
		{
			Type type = typeof(T) == typeof(Renderer) ? typeof(MeshRenderer) : typeof(T);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) PlayerLoop.Wake((MonoBehaviour)c);
			return (T)c;
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = FindInChildren<T>();
			if (found == null && PlayerLoop.MadeOnAccess(typeof(T))) return AddComponent<T>();
			return found;
		}
		/// <summary>
		/// Inactive objects are searched too in this stub, unlike Unity's GetComponentInChildren,
		/// which skips components on inactive game objects.
		/// </summary>
		T FindInChildren<T>() where T : Component
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)c;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.FindInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			Collect(list);
			return list.ToArray();
		}
		/// <summary>
		/// Components on inactive objects are collected too, unlike Unity's
		/// GetComponentsInChildren, which leaves them out by default.
		/// </summary>
		void Collect<T>(List<T> list) where T : Component
		{
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)c);
			foreach (Transform child in transform.children) child.gameObject.Collect(list);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) received |= PlayerLoop.Call((MonoBehaviour)c, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			// The options argument only travels down the tree; no error is ever logged when
			// nothing receives, unlike Unity with RequireReceiver.
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		/// <summary>Finds an active object of the scene by name. A name the unwritten scene does not
		/// hold gets a blank placeholder, unless it was destroyed or is a clone's name.</summary>
		public static GameObject Find(string name)
		{
			bool inactive = false;
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (go.name != name || !go.inScene) continue;
				if (go.activeInHierarchy) return go;
				inactive = true;
			}
			if (inactive || name.Contains("(Clone)") || PlayerLoop.destroyedNames.Contains(name)) return null;
			// Unity returns null for any name it does not find instead of making an object.
			return new GameObject(name);
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in PlayerLoop.objects) if (go.tag == tag && go.inScene && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return PlayerLoop.SceneObjects().Where(go => go.tag == tag).ToArray();
		}

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name, parent);
			map[this] = copy;
			map[transform] = copy.transform;
			copy.tag = tag;
			copy.active = active;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = c is MonoBehaviour ? PlayerLoop.CopyBehaviour((MonoBehaviour)c) : c.CopyFor(copy);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children) child.gameObject.CopyTree(copy.transform, map);
			return copy;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal readonly HashSet<string> destroyedChildren = new HashSet<string>();
		Transform parentTransform;
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentKeepLocal(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				scale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
			}
		}
		internal void SetParentKeepLocal(Transform value)
		{
			if (ReferenceEquals(value, parentTransform)) return;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		/// <summary>A child past the last one of the unwritten scene is added blank.</summary>
		public Transform GetChild(int index)
		{
			while (children.Count <= index) new GameObject("GameObject", this);
			// Unity throws for an index past the last child instead of adding blank ones.
			return children[index];
		}
		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null)
				{
					if (part.Contains("(Clone)") || t.destroyedChildren.Contains(part)) return null;
					// A missing path part is created as a blank child in this stub, unlike Unity,
					// which returns null.
					next = new GameObject(part, t).transform;
				}
				t = next;
			}
			return t;
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = PlayerLoop.Invoke(this, methodName, value);
			if (!(result is IEnumerator))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started! (" + name + ")");
				return null;
			}
			return PlayerLoop.StartRoutine(this, (IEnumerator)result, methodName);
		}
		public void StopCoroutine(string methodName) { PlayerLoop.StopRoutines(this, methodName); }
		public void StopAllCoroutines() { PlayerLoop.StopRoutines(this, null); }
		public void Invoke(string methodName, float time) { PlayerLoop.invokes.Add(new PlayerLoop.Pending(this, methodName, Time.time + time)); }
		public void CancelInvoke() { PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
	}
}
