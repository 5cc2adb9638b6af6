// Stand-in for the Unity engine's runtime and for the host program that runs the game: Host.Frame()
// runs one frame. Also time, input, screen, files, settings storage and the network, only as far as
// the game's scripts call them. The remote server is a folder named by the GAME_SERVER_FOLDER
// environment variable (unset: offline); persistentDataPath is PERSISTENT_DATA_PATH, else a folder
// under the user's home. Nothing here reaches the network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		public static string serverFolder = Environment.GetEnvironmentVariable("GAME_SERVER_FOLDER");
		public static string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int frameCount;
		static bool mouseWasHeld;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Awake and OnEnable of what has not woken yet, all before any Start; Start before the first
		// Update; Update; coroutines resumed; time advanced.
		public static void Frame(float deltaTime = 1f / 30f)
		{
			frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Input.down = Input.held && !mouseWasHeld;
			List<Behaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).ToList();
			foreach (Behaviour b in live) {
				if (!b.awake && b.gameObject.activeInHierarchy) Wake(b);
			}
			foreach (Behaviour b in live) {
				if (b.awake && !b.started && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (Behaviour b in live) {
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
			}
			foreach (Behaviour b in live) {
				foreach (Coroutine co in b.coroutines.ToArray()) {
					if (b.coroutines.Contains(co) && b.gameObject.activeInHierarchy && co.Ready && !co.Step()) b.coroutines.Remove(co);
				}
			}
			Time.time += Time.deltaTime;
			mouseWasHeld = Input.held;
		}

		public static void Press(Vector3 screenPosition)
		{
			Input.held = true;
			Input.mousePosition = screenPosition;
		}

		public static void Release()
		{
			Input.held = false;
		}

		// The game is closed: settings are written, as Unity does on quit.
		public static void Quit()
		{
			PlayerPrefs.Save();
		}

		// A new launch: no objects, time at zero, settings read again from persistentDataPath.
		public static void Reset()
		{
			objects.Clear();
			frameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.held = mouseWasHeld = Input.down = false;
			Application.loadedLevelName = string.Empty;
			Application.openedURL = null;
			PlayerPrefs.values = null;
		}

		internal static void Wake(Behaviour b)
		{
			b.awake = true;
			Call(b, "Awake");
			if (b.enabled) Call(b, "OnEnable");
		}

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[key] = found;
			}
			return found;
		}

		internal static void Call(Behaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) Invoke(m, b, null);
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		// The last URL OpenURL was asked to open.
		public static string openedURL;

		public static string persistentDataPath {
			get {
				string path = Host.dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static NetworkReachability internetReachability {
			get { return Host.serverFolder == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("Level loaded: " + name);
		}

		public static void OpenURL(string url)
		{
			openedURL = url;
			Debug.Log("Opening " + url);
		}
	}

	// Saved as key<TAB>value lines in persistentDataPath/playerprefs.txt.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] pair = line.Split('\t');
							values[pair[0]] = pair[1];
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values[key]) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll()
		{
			Values.Clear();
			File.Delete(FilePath);
		}
	}

	// Loads name.txt from the Resources folder beside the built library.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			TextAsset asset = new TextAsset();
			asset.name = path;
			asset.text = File.ReadAllText(file);
			return asset;
		}
	}

	// Reads the file at the URL's path in the server folder; done at once.
	public class WWW
	{
		public string data = string.Empty;
		public byte[] bytes = new byte[0];
		public string error;
		public bool isDone = true;

		public WWW(string url)
		{
			string file = Host.serverFolder == null ? null : Path.Combine(Host.serverFolder, new Uri(url).AbsolutePath.TrimStart('/'));
			if (file != null && File.Exists(file)) {
				bytes = File.ReadAllBytes(file);
				data = Encoding.UTF8.GetString(bytes);
			} else {
				error = "404 Not Found";
			}
		}
	}

	// Never contacts the address: it is done at once.
	public class Ping
	{
		public Ping(string address) { }

		public bool isDone { get { return true; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool held, down;

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// True when an enabled collider's rectangle (x, y) holds the ray's origin.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			foreach (GameObject o in Host.objects) {
				Collider c = o.collider;
				if (c == null || !c.enabled || !o.activeInHierarchy) continue;
				Vector3 d = ray.origin - o.transform.position;
				if (Math.Abs(d.x) <= c.size.x / 2 && Math.Abs(d.y) <= c.size.y / 2) {
					hit.collider = c;
					return true;
				}
			}
			return false;
		}
	}

	// An orthographic camera: the screen's centre is the camera's position, orthographicSize half the screen's height in world units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		public int pixelHeight { get { return Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float scale = orthographicSize * 2 / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * scale, (p.y - Screen.height / 2f) * scale, p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(p), new Vector3(0, 0, 1));
		}
	}
}
