// Stand-in for the Unity engine, not the engine itself: objects, components and the frame loop,
// with only the members that src/ uses and the simplest behaviour that lets the scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original) {
			// Only GameObjects can be copied here, since other Objects throw on the cast, and Copy
			// keeps just public value, string and asset fields; Unity instantiates any Object and
			// also copies serialized references, pointing those inside the copy at their copies.
			GameObject copy = ((GameObject)original).Copy(null);
			Engine.Load(copy);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.local = Matrix4x4.TRS(position, rotation);
			Engine.Load(copy);
			return copy;
		}

		/// <summary>
		/// This stub takes only GameObjects and calls no OnDestroy, whereas Unity also destroys
		/// components and assets and calls OnDestroy on the removed scripts.
		/// </summary>
		public static void Destroy(Object obj) => Engine.destroying.Add((GameObject)obj);
		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() => Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }
		internal readonly List<Component> components = new List<Component>();

		/// <summary>A RectTransform among the types makes this a UI object.</summary>
		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		/// <summary>
		/// This only sets the flag: unlike Unity, no Awake, OnEnable or OnDisable runs when an
		/// object is switched on or off.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!components.Any(c => required.type.IsInstanceOfType(c))) AddComponent(required.type);
			}
			Component component = Attach(type);
			if (Engine.IsLive(this) && activeInHierarchy) Engine.Awake(component);
			return component;
		}

		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		Component Attach(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		internal List<GameObject> Tree(bool includeInactive) {
			List<GameObject> tree = new List<GameObject>();
			if (includeInactive || activeSelf) {
				tree.Add(this);
				foreach (Transform child in transform.children) tree.AddRange(child.gameObject.Tree(includeInactive));
			}
			return tree;
		}

		/// <summary>New components with the public value, string and asset fields of these.</summary>
		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.components[0] = copy.transform = transform.Clone(copy);
			copy.transform.SetParent(parent, false);
			foreach (Component component in components.Skip(1)) {
				Component c = copy.Attach(component.GetType());
				foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					Type t = f.FieldType;
					bool asset = typeof(Object).IsAssignableFrom(t) && !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t);
					if (t.IsValueType || t == typeof(string) || asset) f.SetValue(c, f.GetValue(component));
				}
			}
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Step();
			if (!coroutine.done) Engine.coroutines.Add(coroutine);
			return coroutine;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object wait;
		internal bool done;
		internal int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>
		/// A yielded WWW or any other object is treated like null and resumes the next frame,
		/// whereas in Unity yielding a WWW waits until it has finished.
		/// </summary>
		internal bool Ready => frame != Engine.frameCount && (wait is Coroutine c ? c.done : !(wait is WaitForSeconds w) || Time.time >= w.until);

		internal void Step() {
			frame = Engine.frameCount;
			try {
				done = !routine.MoveNext();
				wait = done ? null : routine.Current;
			} catch (Exception e) {
				done = true;
				Debug.LogError(e);
			}
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float until;
		/// <summary>
		/// The end time is fixed when the object is constructed; in Unity the wait starts when it
		/// is yielded, so a reused instance waits again there.
		/// </summary>
		public WaitForSeconds(float seconds) => until = Time.time + seconds;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type type;
		public RequireComponent(Type type) => this.type = type;
	}

	/// <summary>
	/// The engine's loop, for whoever plays the engine's part (the example, the tests); no script
	/// calls it.
	/// </summary>
	public static class Engine {
		static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		internal static int frameCount;
		static readonly Stopwatch clock = Stopwatch.StartNew();

		/// <summary>Puts a built tree into the world, as a loaded scene, and wakes its components.</summary>
		public static void Load(GameObject root) {
			roots.Add(root);
			foreach (GameObject g in root.Tree(false)) {
				foreach (Component c in g.components.ToArray()) Awake(c);
			}
		}

		/// <summary>One frame of at least 1/60 s: Start, Update, coroutines, then destroys.</summary>
		public static void RunFrame() {
			int rest = 1000 / 60 - (int)clock.ElapsedMilliseconds;
			if (rest > 0) Thread.Sleep(rest);
			clock.Restart();
			frameCount++;
			// Every frame advances game time by 1/60 s times timeScale however long the frame
			// took, whereas Unity's deltaTime is the measured frame time.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy)) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.Ready) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (GameObject g in destroying.Where(g => g)) {
				if (g.transform.parent == null) roots.Remove(g);
				g.transform.SetParent(null, false);
				Destroyed(g);
			}
			destroying.Clear();
		}

		/// <summary>Empties the world and the assets, as a restart would; PlayerPrefs reads its file again.</summary>
		public static void Clear() {
			roots.ForEach(Destroyed);
			roots.Clear();
			coroutines.Clear();
			destroying.Clear();
			Resources.assets.Clear();
			PlayerPrefs.values = null;
			Time.time = 0;
			Time.timeScale = 1;
		}

		static void Destroyed(GameObject root) {
			foreach (GameObject g in root.Tree(true)) {
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
		}

		internal static bool IsLive(GameObject g) {
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			return roots.Contains(g);
		}

		internal static IEnumerable<GameObject> Live() => roots.ToArray().SelectMany(r => r.Tree(false));

		internal static void Awake(Component c) {
			if (c is MonoBehaviour b && !b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		static void Call(MonoBehaviour b, string method) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try {
				m?.Invoke(b, null);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}
}
