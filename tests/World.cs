// Test harness: one engine world, a fresh data folder and a fresh engine per test; scenes driven by typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable {
	protected readonly string Data;

	protected World() {
		Data = Path.Combine(Path.GetTempPath(), "demolition-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Data);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Data);
		Engine.Reset();
		UnityEngine.Random.seed = 1;
		ReadSavedAnew();
		Scenes.Register();
	}

	// The saved play infos are kept in statics: read them anew from the data folder, as a new process would.
	protected static void ReadSavedAnew() {
		typeof(PlayInfos).GetField("dataLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		PlayInfos.storedPlayInfos = null;
	}

	public void Dispose() {
		Engine.Reset();
		try { Directory.Delete(Data, true); } catch (IOException) { }
	}

	// Runs command lines (separated by newlines or ';'); returns what they answered.
	protected string Run(string commands) {
		string all = "";
		foreach (string line in commands.Split('\n', ';')) {
			string r = Commands.Run(line);
			Assert.False(r != null && r.StartsWith("error"), line + ": " + r);
			all += r;
		}
		return all;
	}

	// The level server stand-in on a free port of this machine, storing under Data/server; its address in ServerUrl.
	protected string ServerUrl, Store;
	protected System.Net.HttpListener StartServer() {
		var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		ServerUrl = "http://127.0.0.1:" + port + "/";
		Store = Path.Combine(Data, "server");
		return LevelServer.Server.Start(port, Store);
	}

	// Runs frames until cond holds (at most max).
	protected static void Until(System.Func<bool> cond, int max = 300) {
		for (int i = 0; i < max && !cond(); i++) Engine.Step();
		Assert.True(cond());
	}

	protected void Load(string scene) { Run("load " + scene); }

	protected static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
	protected static T[] FindAll<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	protected static GameObject Named(string name) { return Commands.Named(name).FirstOrDefault(); }
	protected static GameManager GM { get { return Find<GameManager>(); } }
	protected static bool Printed(string line) { return Engine.Output.Any(o => o.Contains(line)); }
	// The level's stick whose middle was at (x, y) when the level was loaded (also when freed, hidden or fallen).
	protected static Stick StickAt(float x, float y) {
		return Engine.SceneObjects.SelectMany(g => g.GetComponents<Stick>()).Single(s =>
			Vector2.Distance((s.node1.info.pos + s.node2.info.pos) / 2, new Vector2(x, y)) < 0.1f);
	}
}
