// Stand-in for UnityEngine's static services (Application, Screen, Time, Debug, PlayerPrefs, Resources, Input, Physics2D, Handheld, GUI, Profiler), its enums and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name)
		{
			Player.pendingLevel = name;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("[url] " + url);
		}

		public static NetworkReachability internetReachability
		{
			// Always reports a local-network connection, whereas Unity reports the device's actual
			// network state.
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath
		{
			get { return Folder("UNITY_PERSISTENT_DATA_PATH", "PersistentData"); }
		}

		public static string streamingAssetsPath
		{
			get { return Folder("UNITY_STREAMING_ASSETS_PATH", "StreamingAssets"); }
		}

		static string Folder(string env, string fallback)
		{
			string path = Environment.GetEnvironmentVariable(env);
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Directory.GetCurrentDirectory(), fallback);
			Directory.CreateDirectory(path);
			return path;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640x1136 in this stub; Unity gives the real screen size.
		/// </summary>
		public static int width
		{
			get { return 640; }
		}

		public static int height
		{
			get { return 1136; }
		}

		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime
		{
			// Fixed at 1/30 second, unlike Unity, which measures each frame.
			get { return 1f / 30f; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("[error] " + message);
		}
	}

	// Values kept in PlayerPrefs.json under persistentDataPath (ints as numbers, strings as strings).
	public static class PlayerPrefs
	{
		static Dictionary<string, object> cache;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (cache != null)
					return cache;
				cache = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					Dictionary<string, JsonElement> d = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
					foreach (KeyValuePair<string, JsonElement> kv in d)
						cache[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? (object)kv.Value.GetInt32() : kv.Value.GetString();
				}
				return cache;
			}
		}

		internal static void Forget()
		{
			cache = null;
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			// Every set writes the file at once, while Unity saves on PlayerPrefs.Save or on quit.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(cache));
		}

		public static int GetInt(string key)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static string GetString(string key)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			return Player.resources.TryGetValue(path, out o) ? o : null;
		}

		/// <summary>
		/// Frees nothing in this stub; Unity unloads assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}

		// Every live scene object (inactive ones too, prefabs not) or every such component of type T.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Player.objects.ToArray())
			{
				if (!go.InScene)
					continue;
				if (go is T)
					found.Add((T)(Object)go);
				foreach (Component c in go.components)
					if (c is T)
						found.Add((T)(Object)c);
			}
			return found.ToArray();
		}
	}

	public static class Input
	{
		internal static bool down;
		internal static bool held;
		internal static bool up;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return buttonName == "Fire1" && down;
		}

		public static bool GetButton(string buttonName)
		{
			return buttonName == "Fire1" && held;
		}

		public static bool GetButtonUp(string buttonName)
		{
			return buttonName == "Fire1" && up;
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (GameObject go in Player.objects.ToArray())
			{
				if (!go.InScene || !go.activeInHierarchy)
					continue;
				Collider2D c = go.GetComponent<Collider2D>();
				Vector3 p = go.transform.position;
				// Hits only when the object's position is within 0.01 of the point, ignoring the
				// collider's shape and size, unlike Unity, which tests against the shape.
				if (c != null && c.enabled && Math.Abs(p.x - point.x) <= 0.01f && Math.Abs(p.y - point.y) <= 0.01f)
					return c;
			}
			return null;
		}
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			// Plays nothing and only logs whether the file exists; Unity plays the movie.
			bool exists = File.Exists(path) || File.Exists(Path.Combine(Application.streamingAssetsPath, path));
			Console.WriteLine("[movie] " + path + (exists ? " (exists)" : " (missing)"));
			return true;
		}
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image)
		{
			Player.guiDrawn.Add("DrawTexture " + position + " " + (image == null ? "null" : image.name + " " + image.width + "x" + image.height));
		}

		public static string TextArea(Rect position, string text)
		{
			Player.guiDrawn.Add("TextArea " + position + " " + text);
			return text;
		}
	}

	public static class Profiler
	{
		public static long GetMonoUsedSize()
		{
			return GC.GetTotalMemory(false);
		}

		public static long GetMonoHeapSize()
		{
			return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false));
		}

		public static long GetTotalAllocatedMemory()
		{
			return GC.GetTotalAllocatedBytes();
		}

		public static long GetTotalReservedMemory()
		{
			return Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalAllocatedBytes());
		}
	}

	public enum ScreenOrientation
	{
		AutoRotation = 5
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here; Unity adds the required component when the script is added.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}

// using UnityEngine.Networking / UnityEngine.UI compile; nothing in them is used.
namespace UnityEngine.Networking
{
	internal static class NetworkingNamespace
	{
	}
}

namespace UnityEngine.UI
{
	internal static class UINamespace
	{
	}
}
