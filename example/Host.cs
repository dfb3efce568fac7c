/*
 * Runs the game headless from text commands. The constructor reads the options, resets EngineHost
 * and the static game and server state, and builds a zSystem object that survives scene loads. It
 * then loads the Start scene and runs one frame. Run splits a line into words, picks a command by
 * the first word ignoring case, and returns an empty string, a text report or a line starting with
 * "error: ". Commands that act on the game advance at least one frame afterwards. show and board
 * advance one frame before reporting, so each report reflects the latest state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

// The host: starts the engine stand-in with the game's "zSystem", loads Start and runs one command a line.
public class Host
{
	/// <summary>
	/// Set by quit or when a frame finds EngineHost.QuitRequested; Program stops reading input once
	/// it is true, and wait stops stepping frames early.
	/// </summary>
	public bool Ended;

	/// <summary>
	/// Lets wait, mouse coordinates and the printed field of view always use '.' as the decimal
	/// point, whatever the machine's culture.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Options are read in order; --prefs, --server and --seed consume the next argument, and an
	/// unknown word or a missing value throws ArgumentException, which Program turns into a usage
	/// message and exit code 2.
	/// </summary>
	public Host(params string[] args)
	{
		string prefs = null, server = null;
		bool offline = false;
		int seed = 0;
		bool seeded = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--prefs": prefs = Next(args, ref i); break;
				case "--server": server = Next(args, ref i); break;
				case "--offline": offline = true; break;
				case "--seed":
					if (!int.TryParse(Next(args, ref i), out seed)) throw new ArgumentException("--seed wants a number");
					seeded = true;
					break;
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}
		EngineHost.Reset();
		RecuperoInformazioni.ResetPartita();
		KagnServer.Reset();
		KagnServer.Open(server);
		KagnServer.Offline = offline;
		// Seeded before any scene exists, so scripts drawing from UnityEngine.Random follow the
		// same sequence for a given --seed; without it the generator is left alone.
		if (seeded) UnityEngine.Random.seed = seed;
		EngineHost.SetScreen(800, 480);
		if (prefs != null) EngineHost.PrefsFile = prefs;
		Scenes.AddResources();
		EngineHost.SceneBuilder = Scenes.Build;
		// zSystem is built between BeginBuild and EndBuild and kept by DontDestroyOnLoad;
		// Scenes.Start finds it by name, so it must exist before Start loads.
		EngineHost.BeginBuild();
		GameObject sys = new GameObject("zSystem");
		sys.AddComponent<SystemaScript>();
		sys.AddComponent<CustomPlayerPrefs>();
		UnityEngine.Object.DontDestroyOnLoad(sys);
		EngineHost.EndBuild();
		EngineHost.LoadScene("Start");
		Frame();
	}

	/// <summary>
	/// Advances i past the value so the for loop skips it; an option given as the last argument
	/// throws instead of reading past the array.
	/// </summary>
	static string Next(string[] args, ref int i)
	{
		if (i + 1 >= args.Length) throw new ArgumentException(args[i] + " wants a value");
		return args[++i];
	}

	void Frame()
	{
		EngineHost.Frame();
		if (EngineHost.QuitRequested) Ended = true;
	}

	public string Run(string line)
	{
		// Null separators split on any whitespace and drop empty words; a blank line returns an
		// empty string.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return string.Empty;
		try
		{
			switch (w[0].ToLowerInvariant())
			{
				case "show": Frame(); return Show();
				// Takes the trimmed line after the five letters of the command word, so a button
				// text with spaces such as "click New battle" stays whole.
				case "click": return Click(line.Trim().Substring(5).Trim());
				case "type": return Type(w, line.Trim());
				case "down": case "move": case "up": return Mouse(w[0].ToLowerInvariant(), w);
				case "tap":
					// tap is down then up at the same target; if down returns an error, up is
					// skipped and the error returned.
					string down = Mouse("down", w);
					return down.Length > 0 ? down : Mouse("up", w);
				case "key":
					if (w.Length != 2 || w[1].ToLowerInvariant() != "escape") return "error: key wants: key escape";
					EngineHost.PressKey(KeyCode.Escape);
					Frame();
					return string.Empty;
				case "wait":
					float s;
					if (w.Length != 2 || !float.TryParse(w[1], NumberStyles.Float, inv, out s) || s < 0) return "error: wait wants seconds";
					// Seconds become frames at 30 per second, rounded, at least one: 0.5 gives 15
					// frames, 0 gives 1.
					int frames = Math.Max(1, (int)Math.Round(s * 30));
					for (int i = 0; i < frames && !Ended; i++) Frame();
					return string.Empty;
				case "board": Frame(); return Board();
				case "server":
					string sw = w.Length == 2 ? w[1].ToLowerInvariant() : string.Empty;
					if (sw != "off" && sw != "on") return "error: server wants: server off | server on";
					KagnServer.Offline = sw == "off";
					Frame();
					return string.Empty;
				case "quit": Ended = true; return string.Empty;
				default: return "error: unknown command " + w[0];
			}
		}
		catch (Exception e)
		{
			// An exception from a command or from the frames it runs comes back as an error line
			// instead of ending the session.
			return "error: " + e.Message;
		}
	}

	/// <summary>
	/// The first line is the loaded scene name, plus " loading" while the Loading object's first
	/// child is active; each control then gets a line with its index, kind, text and style, then
	/// [Name] when named and "off" when disabled.
	/// </summary>
	string Show()
	{
		StringBuilder sb = new StringBuilder(Application.loadedLevelName);
		GameObject loading = GameObject.Find("Loading");
		if (loading != null && loading.transform.childCount > 0 && loading.transform.GetChild(0).gameObject.activeSelf) sb.Append(" loading");
		List<GUIRecord> controls = EngineHost.Controls;
		for (int i = 0; i < controls.Count; i++)
		{
			GUIRecord c = controls[i];
			sb.Append("\n#").Append(i).Append(' ').Append(c.Kind).Append(" \"").Append(c.Text).Append("\" (").Append(c.Style).Append(')');
			if (!string.IsNullOrEmpty(c.Name)) sb.Append(" [").Append(c.Name).Append(']');
			if (!c.Enabled) sb.Append(" off");
		}
		return sb.ToString();
	}

	/// <summary>
	/// A number picks a control by index with only a range check, so a disabled control or a
	/// non-button can be clicked; other text picks the first enabled Button whose text matches
	/// ignoring case.
	/// </summary>
	string Click(string arg)
	{
		if (arg.Length == 0) return "error: click wants a number or a text";
		List<GUIRecord> controls = EngineHost.Controls;
		int n;
		if (!int.TryParse(arg, out n))
		{
			n = controls.FindIndex(c => c.Kind == "Button" && c.Enabled && string.Equals(c.Text, arg, StringComparison.OrdinalIgnoreCase));
			if (n < 0) return "error: no button \"" + arg + "\"";
		}
		else if (n < 0 || n >= controls.Count) return "error: no control #" + n;
		EngineHost.Click(n);
		Frame();
		return string.Empty;
	}

	string Type(string[] w, string line)
	{
		if (w.Length < 2) return "error: type wants a field and a text";
		List<GUIRecord> controls = EngineHost.Controls;
		int n;
		if (!int.TryParse(w[1], out n)) n = controls.FindIndex(c => c.Name == w[1] && (c.Kind == "TextField" || c.Kind == "PasswordField"));
		if (n < 0 || n >= controls.Count || (controls[n].Kind != "TextField" && controls[n].Kind != "PasswordField"))
			return "error: no text field " + w[1];
		// The text comes from the raw line so inner spaces survive: "type email a b" drops "type",
		// then the five characters of "email", leaving "a b".
		string text = line.Substring(4).TrimStart();
		text = text.Substring(w[1].Length).Trim();
		EngineHost.Type(n, text);
		Frame();
		return string.Empty;
	}

	/// <summary>
	/// "enemy R C" or "mine R C" (0 to 9) points at that cell's collider in GameController's grids,
	/// "view" at the ChangeView box, and "X Y" at a screen point with no collider; collider targets
	/// keep the screen centre as position.
	/// </summary>
	string Mouse(string what, string[] w)
	{
		Vector3 pos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
		Collider pointed = null;
		string target = w.Length > 1 ? w[1].ToLowerInvariant() : string.Empty;
		int a, b;
		float x, y;
		if ((target == "enemy" || target == "mine") && w.Length == 4 && int.TryParse(w[2], out a) && int.TryParse(w[3], out b) && a >= 0 && a < 10 && b >= 0 && b < 10)
		{
			GameController gc = Game();
			if (gc == null) return "error: not in the Game scene";
			pointed = (target == "enemy" ? gc.colliderEnemy : gc.colliderMatrix)[a][b].collider;
		}
		else if (target == "view" && w.Length == 2)
		{
			GameObject view = GameObject.Find("ChangeView");
			if (view == null) return "error: no ChangeView here";
			pointed = view.GetComponent<BoxCollider>();
		}
		else if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, inv, out x) && float.TryParse(w[2], NumberStyles.Float, inv, out y))
			pos = new Vector3(x, y, 0);
		else return "error: " + w[0] + " wants: enemy R C | mine R C | view | X Y";
		if (what == "down") EngineHost.MouseDown(pos, pointed);
		else if (what == "move") EngineHost.MouseMove(pos, pointed);
		else EngineHost.MouseUp(pos, pointed);
		Frame();
		return string.Empty;
	}

	static GameController Game()
	{
		GameObject gcObj = Application.loadedLevelName == "Game" ? GameObject.Find("zGameController") : null;
		return gcObj == null ? null : gcObj.GetComponent<GameController>();
	}

	string Board()
	{
		GameController gc = Game();
		if (gc == null || gc.matrixPos == null) return "error: board: not in the Game scene";
		StringBuilder sb = new StringBuilder("enemy\n  0123456789");
		for (int r = 0; r < 10; r++)
		{
			sb.Append('\n').Append(r).Append(' ');
			for (int c = 0; c < 10; c++)
			{
				Renderer rend = gc.colliderEnemy[r][c].renderer;
				// A disabled renderer prints '.', otherwise the material name prefix decides:
				// colpito X, trovato R, acqua o, anything else including no material '?'.
				string mat = !rend.enabled ? "." : rend.material == null ? string.Empty : rend.material.name;
				sb.Append(mat == "." ? '.' : mat.StartsWith("colpito") ? 'X' : mat.StartsWith("trovato") ? 'R' : mat.StartsWith("acqua") ? 'o' : '?');
			}
		}
		sb.Append("\nmine\n  0123456789");
		for (int r = 0; r < 10; r++)
		{
			sb.Append('\n').Append(r).Append(' ');
			for (int c = 0; c < 10; c++) sb.Append(Cell(gc.matrixPos[r, c]));
		}
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		sb.Append("\nfield of view: ").Append(cam.fieldOfView.ToString("0.0", inv));
		return sb.ToString();
	}

	// "0" empty, "1" water, "2c1" (ship letter at [1]) or one letter (a b, c d, e f g, h i l, m n o p, q r s t u: ships a..f); upper case when hit
	static char Cell(string code)
	{
		if (string.IsNullOrEmpty(code) || code == "0") return '.';
		if (code == "1") return 'o';
		// Codes of three or more characters return the letter at index 1 as is; shorter ones are
		// mapped from their first letter.
		char l = code.Length >= 3 ? code[1] : code[0];
		if (code.Length < 3)
		{
			int k = "ab cd efg hil mnop qrstu".IndexOf(char.ToLowerInvariant(l));
			if (k < 0) return '?';
			// Counts the groups before the letter: 'q' sits at index 19, the prefix splits into
			// six parts, so 'a' + 6 - 1 = 'f'; 'c' at index 3 gives two parts and 'b'.
			char ship = (char)('a' + "ab cd efg hil mnop qrstu".Substring(0, k).Split(' ').Length - 1);
			return char.IsUpper(l) ? char.ToUpperInvariant(ship) : ship;
		}
		return l;
	}
}
