// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour, Coroutine and WaitForSeconds.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		internal override void DestroyNow()
		{
			// Silently ignores a Transform; Unity logs an error when asked to destroy one.
			if (destroyed || this is Transform)
				return;
			destroyed = true;
			go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Starts the routine whatever the object's state; Unity refuses with an error when the
			// GameObject is inactive.
			Coroutine co = new Coroutine(this, routine);
			Player.coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
					return StartCoroutine((IEnumerator)m.Invoke(this, null));
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object waitFor;
		float waitUntil;
		int lastStep;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready
		{
			get
			{
				if (lastStep == Player.frameCount)
					return false;
				if (waitFor is WaitForSeconds)
					return Time.time >= waitUntil - 0.0001f;
				if (waitFor is Coroutine)
					return ((Coroutine)waitFor).done;
				if (waitFor is WWW)
					return ((WWW)waitFor).isDone;
				return true;
			}
		}

		internal void Step()
		{
			lastStep = Player.frameCount;
			try
			{
				if (!routine.MoveNext())
				{
					Finish();
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				Finish();
				return;
			}
			waitFor = routine.Current;
			if (waitFor is WaitForSeconds)
				waitUntil = Time.time + ((WaitForSeconds)waitFor).seconds;
		}

		// Ends this routine; routines waiting on it go on at once, as in Unity.
		void Finish()
		{
			done = true;
			foreach (Coroutine co in Player.coroutines.ToArray())
				if (!co.done && co.waitFor == this && !co.owner.gameObject.destroyed)
					co.Step();
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
