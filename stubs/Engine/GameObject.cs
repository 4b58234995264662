// Stand-in for UnityEngine.GameObject: scene membership, activity, components, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			Player.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		// In the scene unless its root is a prefab (or it is destroyed).
		internal bool InScene
		{
			get
			{
				Transform t = transform;
				while (t.parentT != null)
					t = t.parentT;
				return !destroyed && !t.gameObject.isPrefab;
			}
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT)
					if (!t.gameObject.activeSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component
		{
			// Creates the component without running Awake, which Unity calls at once; the new
			// behaviour's Start waits for the next RunStarts.
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			// Searches inactive children too, while Unity's default GetComponentInChildren skips
			// components on inactive objects.
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; unlike Unity, a name containing '/' is not walked as a
			// hierarchy path.
			foreach (GameObject go in Player.objects)
				if (go.name == name && go.InScene && go.activeInHierarchy)
					return go;
			return null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour))
					continue;
				for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = null;
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == methodName && mi.GetParameters().Length <= 1)
						{
							m = mi;
							break;
						}
					if (m == null)
						continue;
					received = true;
					Player.Call(m, c, m.GetParameters().Length == 0 ? null : new object[] { value });
					break;
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyNow();
			if (transform.parentT != null)
				transform.parentT.children.Remove(transform);
			foreach (Component c in components)
				c.destroyed = true;
			destroyed = true;
		}
	}
}
