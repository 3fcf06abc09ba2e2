// Stand-in for the Unity engine's static services (Time, Input, Screen, Application, SystemInfo, PlayerPrefs, Resources,
// Debug, WWW, the iPhone helpers): plain, with the machine-dependent values taken from settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityStub;

namespace UnityEngine
{
	/// <summary>
	/// Only a first line is required here; touches are set from outside in this stub, where Unity
	/// fills them from the device each frame and gives no setter.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>The player sets the touches and the acceleration for the next frames.</summary>
	public static class Input
	{
		/// <summary>
		/// Set from outside in this stub, where Unity fills touches from the device each frame and
		/// gives no setter.
		/// </summary>
		public static Touch[] touches { get; set; }
		public static Vector3 acceleration { get; set; }
		public static bool multiTouchEnabled { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float sleepTimeout { get; set; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; }
		/// <summary>
		/// Always false in this stub; Unity gives true when the game runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability { get; set; }
		/// <summary>
		/// Only prints the URL in this stub, where Unity hands it to the system to open, as in the
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("open URL " + url); }
		/// <summary>Done at the end of the frame: what is not kept goes, and the player's builder for the scene runs.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
	}

	public static class iPhoneKeyboard
	{
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public static class iPhoneUtils
	{
		/// <summary>
		/// Only prints in this stub; Unity vibrates the handheld device.
		/// </summary>
		public static void Vibrate() { Engine.Print("vibrate"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Print("warning: " + message); }
		public static void LogError(object message) { Engine.Error(message == null ? "Null" : message.ToString()); }
	}

	/// <summary>Kept in the file the UNITY_PREFS setting names, so values outlive the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Reload()
		{
			values.Clear();
			if (!File.Exists(Settings.PrefsPath)) return;
			foreach (string line in File.ReadAllLines(Settings.PrefsPath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				if (p[1] == "i") values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[1] == "f") values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
				else values[p[0]] = p[2];
			}
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			string dir = Path.GetDirectoryName(Path.GetFullPath(Settings.PrefsPath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(Settings.PrefsPath, lines);
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		/// <summary>
		/// Each SetInt, SetFloat and DeleteAll rewrites the whole file at once in this stub, while
		/// Unity keeps changes in memory and writes them on quit or on PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	/// <summary>Loads from the Resources folder: .xml/.txt as TextAsset, .wav as AudioClip, .prefab as a template GameObject.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void ClearCache() { cache.Clear(); }

		public static Object Load(string path)
		{
			Object found;
			if (cache.TryGetValue(path, out found)) return found;
			string basePath = Path.Combine(Settings.ResourcesPath, path);
			string name = Path.GetFileName(path);
			if (File.Exists(basePath + ".xml")) found = new TextAsset(name, File.ReadAllText(basePath + ".xml"));
			else if (File.Exists(basePath + ".txt")) found = new TextAsset(name, File.ReadAllText(basePath + ".txt"));
			else if (File.Exists(basePath + ".wav")) found = new AudioClip(name, WavLength(basePath + ".wav"));
			else if (File.Exists(basePath + ".prefab")) found = LoadPrefab(name, basePath + ".prefab");
			if (found != null) cache[path] = found;
			return found;
		}

		/// <summary>
		/// Empty in this stub, so nothing loaded through Load leaves the cache; Unity unloads
		/// assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		/// <summary>Length in seconds from the WAV header: data chunk size over the byte rate.</summary>
		static float WavLength(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				i += 8 + size + (size & 1);
			}
			return 0f;
		}

		/// <summary>Each line that is not blank or a # comment names a component of the template.</summary>
		static Object LoadPrefab(string name, string file)
		{
			GameObject template = Engine.Prefab(name);
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Type type = Settings.FindType(line);
				if (type == null) { Engine.Error("prefab " + name + " names no component " + line); continue; }
				template.AddComponent(type);
			}
			return template;
		}
	}

	/// <summary>A real HTTP GET; isDone once it has an answer or an error.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;

		public WWW(string url) { request = Fetch(url); }

		static async Task<string> Fetch(string url)
		{
			using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
			{
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error
		{
			get
			{
				if (!request.IsCompleted) return null;
				return request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "timed out" : null;
			}
		}
		public string text { get { return request.IsCompleted && !request.IsFaulted && !request.IsCanceled ? request.Result : string.Empty; } }
	}
}

namespace UnityStub
{
	/// <summary>The machine settings, from environment variables: read at every Engine.Reset.</summary>
	public static class Settings
	{
		public static string PrefsPath;
		public static string ResourcesPath;

		static string Env(string key, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(key);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		internal static void Read()
		{
			UnityEngine.Screen.width = int.Parse(Env("UNITY_SCREEN_WIDTH", "640"), CultureInfo.InvariantCulture);
			UnityEngine.Screen.height = int.Parse(Env("UNITY_SCREEN_HEIGHT", "960"), CultureInfo.InvariantCulture);
			UnityEngine.Application.platform = (UnityEngine.RuntimePlatform)Enum.Parse(typeof(UnityEngine.RuntimePlatform), Env("UNITY_PLATFORM", "Android"));
			UnityEngine.SystemInfo.deviceModel = Env("UNITY_DEVICE_MODEL", "Android");
			UnityEngine.Application.internetReachability = Env("UNITY_OFFLINE", "0") == "1"
				? UnityEngine.NetworkReachability.NotReachable : UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
			UnityEngine.Random.Reseed(Env("UNITY_RANDOM_SEED", null));
			PrefsPath = Env("UNITY_PREFS", "playerprefs.txt");
			ResourcesPath = FindResources();
		}

		static string FindResources()
		{
			string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (Directory.Exists(beside)) return beside;
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
			return beside;
		}

		internal static Type FindType(string name)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}
	}
}
