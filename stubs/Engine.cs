// Stand-in for the Unity engine, not Unity itself: game objects, components and the player loop
// that calls the scripts' messages, only as far as the game's scripts and the example use them.
// Everything it shows a user is one line on standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The player loop; the host (the example) builds the scenes and runs the frames
	public static class Player
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static Vector3? click;
		internal static KeyCode key;
		internal static int scene;
		internal static int pendingScene = -1;
		public static Action<int> sceneBuilder;
		public static bool quit;

		// Destroys the scene's objects and has the host build scene n
		public static void Load(int n)
		{
			pendingScene = -1;
			foreach (Behaviour b in Live())
				b.Call("OnDisable");
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			sceneBuilder(scene = n);
		}

		// Runs one frame of the given length; a click (screen pixels) or a key holds for this frame
		// only, and a UI button's onClick runs in it before the Updates, as the event system does
		public static void Frame(float seconds, Vector3? mouseClick = null, KeyCode keyDown = KeyCode.None, Action onClick = null)
		{
			click = mouseClick;
			key = keyDown;
			Time.deltaTime = seconds;
			Time.time += seconds;
			foreach (Behaviour b in Live().Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			if (onClick != null)
				Safely(() => { onClick(); return true; });
			foreach (Behaviour b in Live())
				b.Call("Update");
			foreach (var r in routines.ToArray())
				if (!r.owner.gameObject.activeInHierarchy || !Step(r.routine))
					routines.Remove(r);
			foreach (Invocation i in invokes.ToArray())
				for (; Time.time >= i.next && invokes.Contains(i); i.next += i.rate)
					i.owner.Call(i.method);
			foreach (Behaviour b in Live())
				b.Call("OnGUI");
			click = null;
			key = KeyCode.None;
			if (pendingScene >= 0)
				Load(pendingScene);
		}

		static Behaviour[] Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Behaviours()).ToArray();

		// Runs a coroutine to its next yield; false once it has ended or failed
		internal static bool Step(IEnumerator routine) => Safely(routine.MoveNext);

		// An exception is logged, as Unity does, and the frame goes on
		static bool Safely(Func<bool> act)
		{
			try
			{
				return act();
			}
			catch (Exception e)
			{
				Debug.Log(e.GetType().Name + ": " + e.Message);
				return false;
			}
		}
	}

	internal class Invocation
	{
		public MonoBehaviour owner;
		public string method;
		public float next, rate;
	}

	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		List<Component> components = new List<Component>();
		internal static bool constructing;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Player.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// The first active object of that name
		public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			constructing = true;
			T component = new T();
			constructing = false;
			component.gameObject = this;
			components.Add(component);
			if (component is Behaviour b)
			{
				b.Call("Awake");
				if (activeInHierarchy)
					b.Call("OnEnable");
			}
			return component;
		}

		// OnEnable or OnDisable for each behaviour that this turns on or off, below it too
		public void SetActive(bool value)
		{
			GameObject[] before = Player.objects.Where(o => o.activeInHierarchy).ToArray();
			activeSelf = value;
			foreach (GameObject o in Player.objects.ToArray())
				if (before.Contains(o) != o.activeInHierarchy)
					foreach (Behaviour b in o.Behaviours())
						b.Call(o.activeInHierarchy ? "OnEnable" : "OnDisable");
		}

		// Calls the method of that name on each script, as an animation event does
		public void SendMessage(string methodName)
		{
			foreach (Behaviour b in Behaviours())
				b.Call(methodName);
		}

		internal Behaviour[] Behaviours() => components.OfType<Behaviour>().Where(b => b.enabled).ToArray();
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool started;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled != value && gameObject.activeInHierarchy)
					Call(value ? "OnEnable" : "OnDisable");
				isEnabled = value;
			}
		}

		// Calls a message such as Update by name, private too; an exception is logged, as Unity does
		internal void Call(string message)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				if (method?.Invoke(this, null) is IEnumerator routine)
					((MonoBehaviour)this).StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine to its first yield now, then one step a frame
		public void StartCoroutine(IEnumerator routine)
		{
			if (Player.Step(routine))
				Player.routines.Add((this, routine));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Player.invokes.Add(new Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });

		public void CancelInvoke(string methodName) => Player.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}

	// Positions and rotations are in world space; a parent only decides what is active
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		public Vector3 up => rotation * new Vector3(0, 1, 0);

		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static Vector3 mousePosition => Player.click ?? new Vector3(0, 0, 0);
		public static bool GetMouseButtonDown(int button) => button == 0 && Player.click != null;
		public static bool GetKeyDown(KeyCode key) => key == Player.key;
	}

	public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage
	{
		ChineseSimplified, ChineseTraditional, Danish, French, German, Greek, Indonesian, Italian, Japanese, Korean, Norwegian, Portuguese, Russian, Spanish, Swedish, Turkish, Vietnamese, Unknown
	}

	public static class Application
	{
		// From the environment variable UNITY_PLATFORM
		public static RuntimePlatform platform =>
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;

		// The OS language, by the English name of its culture's language
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				string code = culture.TwoLetterISOLanguageName;
				// As current platforms report it, Chinese comes as its simplified or traditional member
				if (code == "zh")
					return (culture.Name + culture.Parent.Name).Contains("Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				return code != "iv" && Enum.TryParse(new CultureInfo(code).EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		public static int loadedLevel => Player.scene;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		public static void Quit()
		{
			Console.WriteLine("Quit");
			Player.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
	}

	public static class Screen
	{
		public static int width => Read(960);
		public static int height => Read(640);

		// As in Unity, a script's constructor or field initializer may not read the screen
		static int Read(int size) => GameObject.constructing ? throw new InvalidOperationException("Screen is not allowed to be read from a MonoBehaviour constructor or field initializer; read it in Awake or Start") : size;
	}

	public class SerializeField : Attribute
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// At the end of this frame
		public static void LoadScene(int sceneBuildIndex) => Player.pendingScene = sceneBuildIndex;
	}
}
