// The host: starts the game at scene First, runs frames and passes the typed commands on as a player would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Scenes must be registered before Load can build "First". The 1.5 s run lets that scene
	/// settle before any typed command. Quit runs both on "quit" and when input ends.
	/// </summary>
	static void Main()
	{
		Scenes.RegisterAll();
		Player.Load("First");
		Player.Run(1.5f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				break;
			Do(line);
		}
		Player.Quit();
	}

	// One typed command (the tests send theirs here too).
	public static void Do(string line)
	{
		// Splitting with RemoveEmptyEntries turns "  tap   Judge_Cat " into ["tap", "Judge_Cat"].
		// A blank line returns before anything is echoed.
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return;
		Console.WriteLine("> " + line.Trim());
		try
		{
			Command(a);
		}
		catch (Exception e)
		{
			// Any exception is printed and the read loop goes on. A TargetInvocationException is
			// unwrapped so the handler's own exception is what shows.
			Console.WriteLine("[error] " + (e is TargetInvocationException ? e.InnerException : e));
		}
	}

	static void Command(string[] a)
	{
		string rest = string.Join(" ", a.Skip(1));
		if (a[0] == "tap" || a[0] == "click" || a[0] == "send" || a[0] == "drag")
			Player.RunStarts();	// as in Unity, input reaches a scene only after its objects' Start has run
		// send and drag take only the second word as the name, because later words are a method,
		// an argument or a distance. tap and click use all the rest, so a name containing spaces
		// still resolves.
		GameObject go = a.Length > 1 ? GameObject.Find(a[0] == "send" || a[0] == "drag" ? a[1] : rest) : null;
		switch (a[0])
		{
			case "wait":
				Player.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				return;
			case "load":
				Player.Load(rest);
				return;
			case "show":
				Console.WriteLine("scene: " + Player.SceneName);
				foreach (UILabel label in Resources.FindObjectsOfTypeAll<UILabel>())
					if (label.gameObject.activeInHierarchy && label.text != "")
						Console.WriteLine(label.name + ": " + label.text.Replace("\n", "\\n"));
				foreach (string drawn in Player.GuiDrawn)
					Console.WriteLine("gui: " + drawn.Replace("\n", "\\n"));
				return;
			case "tap":
			case "click":
			case "send":
			case "drag":
				if (go == null)
				{
					Console.WriteLine("no active object " + (a.Length > 1 ? a[1] : "(none)"));
					return;
				}
				break;
			default:
				Console.WriteLine("unknown command " + a[0]);
				return;
		}
		if (a[0] == "tap")
		{
			Player.Tap(go);
			Frames(5);
		}
		else if (a[0] == "click")
		{
			UIButton button = go.GetComponent<UIButton>();
			if (button == null || !button.enabled || !button.isEnabled)
			{
				Console.WriteLine("no enabled button on " + rest);
				return;
			}
			// Handlers such as HomeCtrl.PressItem read UIButton.current to learn which button
			// fired. It is set for the call and cleared in finally, even when a handler throws.
			UIButton.current = button;
			try
			{
				// Iterating over a copy keeps a handler that edits onClick from disturbing the
				// loop.
				foreach (EventDelegate d in button.onClick.ToArray())
					d.Execute();
			}
			finally
			{
				UIButton.current = null;
			}
			Frames(1);
		}
		else if (a[0] == "drag")
		{
			// A swipe on a scroll view moves its content by the swiped distance.
			float dx;
			if (a.Length != 3 || go.GetComponent<UIScrollView>() == null || !float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx))
			{
				Console.WriteLine("drag SCROLLVIEW DX");
				return;
			}
			// The scroll view's own transform moves, so "drag ScrollView -40" shifts its local x
			// by -40.
			go.transform.localPosition += new Vector3(dx, 0f, 0f);
			Frames(1);
		}
		else if (a.Length < 3)
			Console.WriteLine("send NAME METHOD [ARG]");
		else
		{
			go.SendMessage(a[2], a.Length > 3 ? Argument(go, a[2], string.Join(" ", a.Skip(3))) : null);
			Frames(1);
		}
	}

	// The text converted to the parameter type of the receiving method (e.g. an int).
	static object Argument(GameObject go, string method, string text)
	{
		// Each component on the object is checked from its own class up to, but not including,
		// MonoBehaviour, taking the first one-parameter method of that name at any access level.
		// For example, "send HomeCtrl SetMakeoverCategory 2" passes the int 2. Text that cannot be
		// converted throws into Do's catch, and with no matching method the raw string is sent.
		foreach (MonoBehaviour b in Resources.FindObjectsOfTypeAll<MonoBehaviour>().Where(b => b.gameObject == go))
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
				if (m != null)
					return Convert.ChangeType(text, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
			}
		return text;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Player.Frame();
	}
}
