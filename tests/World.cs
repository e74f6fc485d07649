// The host part of the tests: a fresh world (engine, Photon and prefs) for each test, and the game's
// server stand-in started in-process on a free port, emptied and reseeded for each test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
	protected static readonly GameServer.Server Server = StartServer();

	static GameServer.Server StartServer()
	{
		GameServer.Server server = new GameServer.Server();
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Start());
		return server;
	}

	protected World()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
		Environment.SetEnvironmentVariable("SIGNIN_ID", null);
		Environment.SetEnvironmentVariable("SIGNIN_NAME", null);
		Environment.SetEnvironmentVariable("AD_RESULT", null);
		Host.Reset();
		PhotonHost.Reset();
		Server.Accounts.Clear();
		Server.Teams.Clear();
		Server.Towers.Clear();
		Server.Seed(Path.Combine(AppContext.BaseDirectory, "towers.txt"));
		Server.Stat = 1;
	}

	/// <summary>A scene object with these scripts, as a scene would hold it.</summary>
	protected static GameObject Make(string name, params Type[] scripts)
	{
		return new GameObject(name, scripts);
	}

	protected static bool Logged(string text) { return Host.Log.Any(l => l.Contains(text)); }

	protected static bool Drawn(string text) { return Host.Drawn.Any(d => d.Text == text); }
}
