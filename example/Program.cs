using System;
using UnityEngine;

// Reads one command a line from standard input and prints what each prints.
public static class Program
{
	public static int Main(string[] args)
	{
		Host host;
		try { host = new Host(args); }
		catch (ArgumentException e)
		{
			Console.Error.WriteLine(e.Message + "\nusage: example [--prefs FILE] [--server FILE] [--offline] [--seed N]");
			return 2;
		}
		string line;
		while (!host.Ended && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string output = host.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		PlayerPrefs.Save();
		return 0;
	}
}
