// The engine's host API (not a Unity type): scenes, resources, prefabs, the frame loop, taps and quitting.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		public static bool Paced = true;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<string> guiDrawn = new List<string>();
		internal static string pendingLevel;
		internal static readonly Queue<Action> posted = new Queue<Action>();	// native plug-in callbacks, delivered next frame
		internal static int frameCount;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Queue<Vector3> taps = new Queue<Vector3>();
		static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
		/// <summary>
		/// Only these four are ever sent, so Awake, OnEnable, OnDisable, OnDestroy and FixedUpdate
		/// never run, unlike Unity.
		/// </summary>
		static readonly string[] messageNames = { "Start", "Update", "LateUpdate", "OnGUI" };

		public static string SceneName { get; private set; }

		public static List<string> GuiDrawn
		{
			get { return guiDrawn; }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void RegisterResource(string path, Object obj)
		{
			resources[path] = obj;
		}

		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		public static void Load(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			DestroyScene();
			SceneName = name;
			build();
		}

		public static void Frame()
		{
			frameCount++;
			// Time moves a fixed 1/30 s per frame however much real time passed, unlike Unity's
			// measured frame time; Run's Paced sleep only slows the loop to match.
			Time.time += 1f / 30f;
			guiDrawn.Clear();
			Input.down = false;
			Input.up = false;
			if (Input.held)
			{
				Input.held = false;
				Input.up = true;
			}
			else if (taps.Count > 0)
			{
				// Mouse input comes only from queued taps: a tap is down on this frame and
				// released on the next, so Input.held never spans more than one frame.
				Input.mousePosition = taps.Dequeue();
				Input.down = true;
				Input.held = true;
			}

			while (posted.Count > 0)
				posted.Dequeue()();
			RunStarts();
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b))
					Send(b, 1);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				// Coroutines stop only when the owner or its object is destroyed; Unity also stops
				// them when the GameObject is deactivated.
				if (co.owner.destroyed || co.owner.gameObject.destroyed)
					co.done = true;
				else if (co.Ready)
					co.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b))
					Send(b, 2);
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b))
					Send(b, 3);

			foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
			{
				if (d.Value > Time.time + 0.0001f)
					continue;
				pendingDestroys.Remove(d);
				d.Key.DestroyNow();
			}
			objects.RemoveAll(g => g.destroyed);

			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		// Start on each live behaviour that has not had it yet: each frame, and before the host passes a press on.
		public static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started || !Live(b))
					continue;
				b.started = true;
				Send(b, 0);
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 30f);
			Stopwatch clock = Stopwatch.StartNew();
			for (int i = 1; i <= frames; i++)
			{
				Frame();
				if (Paced)
				{
					int wait = (int)(i * 1000L / 30 - clock.ElapsedMilliseconds);
					if (wait > 0)
						Thread.Sleep(wait);
				}
			}
		}

		public static void Tap(GameObject go)
		{
			taps.Enqueue(go.transform.position);
		}

		public static void Quit()
		{
			DestroyScene();
			PlayerPrefs.Forget();
			coroutines.Clear();
			pendingDestroys.Clear();
			pendingLevel = null;
			posted.Clear();
			taps.Clear();
			Input.down = Input.held = Input.up = false;
		}

		static void DestroyScene()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.InScene && go.transform.parent == null)
					go.DestroyNow();
			objects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed || c.owner.gameObject.destroyed);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.InScene || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			}
			return list;
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
		}

		static void Send(MonoBehaviour b, int which)
		{
			Type type = b.GetType();
			MethodInfo[] found;
			if (!messages.TryGetValue(type, out found))
			{
				found = new MethodInfo[messageNames.Length];
				for (int i = 0; i < messageNames.Length; i++)
					for (Type t = type; t != typeof(MonoBehaviour) && found[i] == null; t = t.BaseType)
						found[i] = t.GetMethod(messageNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[type] = found;
			}
			if (found[which] != null)
				Call(found[which], b, null);
		}

		// Invokes a script method; an exception is logged and the frame goes on, as in Unity.
		internal static void Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
