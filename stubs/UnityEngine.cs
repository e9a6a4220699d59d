// Stand-in for the Unity engine (UnityEngine.dll), which cannot run here: the members that the
// game's scripts, the other stand-ins and the start call, and Player, the frame loop that Unity
// runs and that the start drives a frame at a time. Game time is simulated, a fixed step a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		//===================================================================================
		//파괴된 오브젝트는 null 과 같다
		//===================================================================================
		static bool dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || dead(a) && dead(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Nothing sends OnDisable or OnDestroy when an object is destroyed here, unlike Unity,
		/// which calls them.
		/// </summary>
		public static void Destroy(Object obj) => Player.doomed.Add(obj);

		public static T FindObjectOfType<T>() where T : Object =>
			Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		//===================================================================================
		//복제: 계층 전체를 복사하고, 원본 안을 가리키던 필드는 복사본 안을 가리킨다
		//===================================================================================
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = copyTree(source, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, remap(f.GetValue(c), map));
			copy.transform.parentTransform = null;
			copy.wake();
			return (T)map[original];
		}

		static GameObject copyTree(GameObject source, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name, unlike Unity, which appends (Clone) to it.
			var copy = new GameObject(source.name) { active = source.active };
			map[source] = copy;
			copy.components.Clear();
			foreach (Component c in source.components)
			{
				var k = (Component)c.MemberwiseClone();
				if (k is Behaviour b)
					b.awoken = b.started = false;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform)
				copyTree(child.gameObject, map);
			return copy;
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(remap(item, map));
				return copy;
			}
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Player.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component
		{
			T c = Activator.CreateInstance<T>();
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy)
				Player.wake(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity; only a change to active in the
		/// hierarchy wakes the object.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
				wake();
		}

		internal void wake()
		{
			if (!active)
				return;
			foreach (Component c in components.ToList())
				Player.wake(c);
			foreach (Transform child in transform.children.ToList())
				child.gameObject.wake();
		}

		/// <summary>
		/// Matches the whole name only, unlike Unity, where a name containing a slash is followed
		/// as a path.
		/// </summary>
		public static GameObject Find(string name) => Player.objects.Find(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition;

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public int childCount => children.Count;

		public void SetParent(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;
		/// <summary>
		/// Setting enabled sends no OnEnable or OnDisable here, unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			Player.coroutines.Add(c);
			c.step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Player.method(GetType(), methodName).Invoke(this, null));
	}

	//===================================================================================
	//코루틴과 대기
	//===================================================================================
	public class YieldInstruction
	{
		internal virtual bool due(bool endOfFrame) => !endOfFrame;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		internal override bool due(bool endOfFrame) => endOfFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly double until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
		internal override bool due(bool endOfFrame) => !endOfFrame && Time.time + 1e-4 >= until;
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object wait;
		int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal override bool due(bool endOfFrame) => !endOfFrame && done;

		internal void resume(bool endOfFrame)
		{
			// Only a destroyed owner ends a coroutine here; Unity also stops a behaviour's
			// coroutines when its GameObject is deactivated.
			if (owner == null)
				done = true;
			else if (wait is YieldInstruction y ? y.due(endOfFrame) : !endOfFrame && frame < Player.frameCount)
				step();
		}

		internal void step()
		{
			try
			{
				done = !routine.MoveNext();
				wait = done ? null : routine.Current;
				frame = Player.frameCount;
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogError(e);
			}
		}
	}

	/// <summary>The frame loop: Start, FixedUpdate, Update, coroutines, OnGUI, end of frame, destroys.</summary>
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		public static int frameCount { get; private set; }
		public static bool quit { get; internal set; }

		/// <summary>Destroys the whole scene, for a new one.</summary>
		public static void reset()
		{
			foreach (GameObject g in objects.ToList())
				kill(g);
			coroutines.Clear();
			doomed.Clear();
			frameCount = 0;
			quit = false;
		}

		public static void run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0 && !quit; n--)
				step();
		}

		public static void step()
		{
			frameCount++;
			foreach (Behaviour b in live())
				if (!b.started)
				{
					b.started = true;
					send(b, "Start");
				}
			// FixedUpdate runs exactly once a frame here; Unity runs it per fixed time step, so
			// zero or more times a frame.
			foreach (Behaviour b in live())
				send(b, "FixedUpdate");
			foreach (Behaviour b in live())
				send(b, "Update");
			resume(false);
			GUILayout.captions.Clear();
			// OnGUI is sent once a frame here, while Unity calls it once for each GUI event.
			foreach (Behaviour b in live())
				send(b, "OnGUI");
			resume(true);
			foreach (Object o in doomed)
				if (o is GameObject g)
				{
					g.transform.SetParent(null);
					kill(g);
				}
				else if (o is Component c && c.gameObject.components.Remove(c))
					c.destroyed = true;
			doomed.Clear();
			Input.keys.Clear();
			GUILayout.clicked = null;
		}

		static List<Behaviour> live() =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled).ToList();

		static void resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
				c.resume(endOfFrame);
			coroutines.RemoveAll(c => c.done);
		}

		static void kill(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components)
				c.destroyed = true;
			foreach (Transform child in g.transform)
				kill(child.gameObject);
		}

		internal static void shelve(GameObject g)
		{
			objects.Remove(g);
			foreach (Transform child in g.transform)
				shelve(child.gameObject);
		}

		internal static MethodInfo method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m;
		}

		internal static void wake(Component c)
		{
			if (!(c is Behaviour b))
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				send(b, "Awake");
			}
			if (b.enabled)
				send(b, "OnEnable");
		}

		static void send(Behaviour b, string message)
		{
			MethodInfo m = method(b.GetType(), message);
			if (m == null)
				return;
			try
			{
				if (m.Invoke(b, null) is IEnumerator routine)
					((MonoBehaviour)b).StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}

	//===================================================================================
	//입력, 시간, 로그, 앱
	//===================================================================================
	public enum KeyCode { Backspace = 8, Escape = 27 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		/// <summary>The start presses a key: GetKeyDown is true for it in the next frame.</summary>
		public static void press(KeyCode key) => keys.Add(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step, unlike Unity, where deltaTime is the real time of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		internal static double time => Player.frameCount * (double)deltaTime;
	}

	public static class Random
	{
		/// <summary>
		/// A fixed seed, so every run draws the same numbers, unlike Unity, which seeds at random
		/// on start.
		/// </summary>
		static readonly System.Random generator = new System.Random(1);
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Application
	{
		/// <summary>
		/// A settable field here, unlike Unity's read-only property, so the start can point it at
		/// the --save folder.
		/// </summary>
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jPictureQuiz");
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Player.quit = true;
		}
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The machine name here, unlike Unity, which gives an identifier for the device.
		/// </summary>
		public static string deviceUniqueIdentifier => Environment.MachineName;
	}

	//===================================================================================
	//리소스
	//===================================================================================
	public sealed class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The start hands in a prefab: it leaves the scene and is found under path.</summary>
		public static void add(string path, GameObject prefab)
		{
			Player.shelve(prefab);
			assets[path] = prefab;
		}

		public static Object Load(string path)
		{
			if (assets.TryGetValue(path, out Object asset))
				return asset;
			// Anything not handed in by the start is read from an .xml file under Resources beside
			// the program, as a TextAsset only; Unity loads any kind of asset from its Resources
			// folders.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length;
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
		public AnimationClip GetClip(string name) => clips.GetValueOrDefault(name);
		/// <summary>
		/// Nothing plays here: Play only reports whether a clip is there, unlike Unity, which
		/// starts the animation.
		/// </summary>
		public bool Play() => clips.Count > 0;
		public bool Play(string animation) => clips.ContainsKey(animation);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 one => new Vector3(1f, 1f, 1f);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color white => new Color(1f, 1f, 1f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
	}

	//===================================================================================
	//즉시 모드 GUI: 시작 프로그램이 누른 캡션의 버튼이 그 프레임에 true
	//===================================================================================
	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		/// <summary>The captions of the buttons drawn in the last OnGUI pass.</summary>
		public static readonly List<string> captions = new List<string>();
		internal static string clicked;

		public static void click(string caption) => clicked = caption;
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static void BeginVertical() { }
		public static void EndVertical() { }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			captions.Add(text);
			return text == clicked;
		}
	}

	//===================================================================================
	//안드로이드 브리지: 기기가 없으니 자바 호출을 출력한다
	//===================================================================================
	public class AndroidJavaObject
	{
		/// <summary>
		/// Prints the call, unlike Unity, which calls into Java; GetStatic gives a new empty object
		/// for any field.
		/// </summary>
		public void Call(string methodName, params object[] args) => Debug.Log(methodName + "(" + string.Join(", ", args) + ")");
		public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)(object)new AndroidJavaObject();
	}

	//===================================================================================
	//다운로드
	//===================================================================================
	public sealed class WWW : YieldInstruction
	{
		readonly Task<string> download;

		public WWW(string url)
		{
			download = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetStringAsync(url);
		}

		public bool isDone => download.IsCompleted;
		public string text => download.IsCompletedSuccessfully ? download.Result : string.Empty;
		public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;

		// Game time is simulated, so the frame that checks the download waits for it to end.
		internal override bool due(bool endOfFrame) => !endOfFrame && ((IAsyncResult)download).AsyncWaitHandle.WaitOne();
	}
}
