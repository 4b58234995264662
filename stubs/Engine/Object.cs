// Stand-in for UnityEngine.Object: names, Instantiate (deep clone of a GameObject), deferred Destroy and the bool conversion.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		// The scripts instantiate GameObjects only (prefabs).
		public static Object Instantiate(Object original)
		{
			return CloneTree((GameObject)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = CloneTree((GameObject)original);
			// Rotation is ignored, and the position goes to localPosition, which equals the world
			// position only because the clone has no parent; Unity sets both world position and
			// rotation.
			copy.transform.localPosition = position;
			return copy;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if ((object)obj != null)
				Player.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyObject(Object obj, float t = 0f)
		{
			Destroy(obj, t);
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		// ---- cloning ----

		static GameObject CloneTree(GameObject src)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneNode(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component && !(o is Transform))
					Remap(o, map);
			return root;
		}

		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			if (parent != null)
				go.transform.parent = parent;
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				// Copies every field, including private and unserialized ones; Unity's Instantiate
				// copies only serialized fields.
				Component copy = (Component)c.MemberwiseClone();
				copy.go = go;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null)
					mb.started = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToArray())
				CloneNode(child.gameObject, go.transform, map);
			return go;
		}

		// Points Object fields (and Object arrays/lists) that refer into the source hierarchy at the clone's parts;
		// arrays and lists are copied so clones do not share them.
		static void Remap(Object o, Dictionary<Object, Object> map)
		{
			for (Type t = o.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					if (v == null)
						continue;
					Object ov = v as Object;
					if (ov != null)
					{
						Object nv;
						if (map.TryGetValue(ov, out nv))
							f.SetValue(o, nv);
					}
					else if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
						{
							Object e = a.GetValue(i) as Object;
							Object ne;
							if (e != null && map.TryGetValue(e, out ne))
								a.SetValue(ne, i);
						}
						f.SetValue(o, a);
					}
					else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList l = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < l.Count; i++)
						{
							Object e = l[i] as Object;
							Object ne;
							if (e != null && map.TryGetValue(e, out ne))
								l[i] = ne;
						}
						f.SetValue(o, l);
					}
				}
			}
		}
	}
}
