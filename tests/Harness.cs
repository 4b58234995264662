// Runs the game in-process as the example joins it: a fresh data folder, the game server stand-in on a free port, frames unpaced.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	static bool registered;
	static readonly Type[] singletons = { typeof(SystemCtrl), typeof(Communicate), typeof(SoundPlayerSE), typeof(SoundPlayerBgm), typeof(SoundPlayerVoiceCat), typeof(SoundPlayerVoiceStand) };

	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter stdout = Console.Out;
	HttpListener server;

	public Game(bool withServer = true)
	{
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("UNITY_WWW_SERVER", "http://127.0.0.1:" + port);
		if (withServer)
			server = GameServer.Server.Start(port, Directory.CreateDirectory(Path.Combine(DataPath, "server")).FullName);
		Player.Paced = false;
		if (!registered)
			Scenes.RegisterAll();
		registered = true;
		Console.SetOut(log);
		Player.Quit();
		ResetSingletons();
	}

	// Everything the game printed so far.
	public string Log { get { return log.ToString(); } }

	// A new launch of the app, as the example starts it (or straight into a scene, as `load` does).
	public void Launch(string scene = "First")
	{
		Player.Quit();
		ResetSingletons();
		Player.Load(scene);
		Player.Run(1.5f);
	}

	// Typed commands, one per line, as a user gives them to the example.
	public void Do(params string[] lines)
	{
		foreach (string line in lines)
			Program.Do(line);
	}

	// No script threw: the engine prints each exception as an "[error]" line and goes on.
	public void NoError()
	{
		Assert.DoesNotContain("[error]", Log);
	}

	public static T Find<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	public void StopServer()
	{
		server.Close();
		server = null;
	}

	public void Dispose()
	{
		Player.Quit();
		ResetSingletons();
		if (server != null)
			server.Close();
		Console.SetOut(stdout);
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}

	static void ResetSingletons()
	{
		foreach (Type t in singletons)
			typeof(Singleton<>).MakeGenericType(t).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}
