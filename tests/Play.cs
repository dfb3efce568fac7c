using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host as a user does: the same commands as typed at its prompt.
static class Play
{
	// a new host with its own prefs and server files (two runs on one server file are two players)
	public static Host Start(string prefs, string server, params string[] more)
	{
		// Four slots hold the --prefs and --server pairs; extra arguments follow them in their
		// given order.
		string[] args = new string[4 + more.Length];
		args[0] = "--prefs"; args[1] = prefs; args[2] = "--server"; args[3] = server;
		more.CopyTo(args, 4);
		Host h = new Host(args);
		h.Run("wait 1");
		return h;
	}

	public static string NewFile()
	{
		string f = Path.GetTempFileName();
		// GetTempFileName creates an empty file; deleting it leaves a unique path with no file
		// behind it.
		File.Delete(f);
		return f;
	}

	// first log-in: registers the e-mail and chooses the user name
	public static Host Registered(string prefs, string server, string email, string name, params string[] more)
	{
		Host h = Start(prefs, server, more);
		h.Run("type email " + email);
		h.Run("type password secret1");
		h.Run("click Log in");
		h.Run("wait 1");
		h.Run("type username " + name);
		h.Run("click Change");
		h.Run("wait 1");
		return h;
	}

	public static GameController Game()
	{
		return GameObject.Find("zGameController").GetComponent<GameController>();
	}

	public static SystemaScript Sys()
	{
		return GameObject.Find("zSystem").GetComponent<SystemaScript>();
	}
}
