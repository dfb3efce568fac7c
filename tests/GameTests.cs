/*
 * Drives the battle scene through the host the way a player would: clicking, tapping grid cells
 * and letting game time pass, then reading the text the host prints for `board` and `show`. The
 * Sea helpers build each situation step by step, from the Training ship placement up to a started
 * game or a challenge between two accounts on one server file. The tests then check the boards,
 * the popups, and the prefs and server rows the game writes. The seeded starts give the same
 * random ship layout on every run, so some tests assert exact cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle, driven as a player drives it (Training against the CPU, or two players on one server file).
static class Sea
{
	// a registered player in Training, placing the ships
	public static Host Training(int seed)
	{
		// Seed and log-in are both fixed here, so a given seed always opens Training with the same
		// ship layout.
		Host h = Play.Registered(Play.NewFile(), Play.NewFile(), "t@x.com", "tina", "--seed", seed.ToString());
		h.Run("click Training");
		h.Run("wait 0.5");
		return h;
	}

	public static Host Started(int seed)
	{
		// Start is only clicked after the half second that Training waits, so the placement screen
		// is up when it is clicked.
		Host h = Training(seed);
		h.Run("click Start");
		h.Run("wait 1");
		return h;
	}

	// rows of one grid of `board` ("enemy" or "mine")
	public static string[] Grid(Host h, string which)
	{
		// The grid's name line is followed by one more line before the rows, hence the +2; each
		// row then loses its first two characters, leaving ten cell characters.
		string[] lines = h.Run("board").Split('\n');
		int at = Array.IndexOf(lines, which) + 2;
		return lines.Skip(at).Take(10).Select(l => l.Substring(2)).ToArray();
	}

	public static int Count(string[] grid, Func<char, bool> what)
	{
		// Adds up matches over every row, for example 19 non-'.' cells when all the ships are
		// placed.
		return grid.Sum(r => r.Count(what));
	}

	// cells of the enemy grid holding a ship (true) or water (false), as the game keeps them
	public static List<int[]> Enemy(bool ship)
	{
		// Reads the game's own enemy matrix rather than the drawn board, so ship cells can be
		// found before any shot; "0" and "1" are the only values taken as water.
		string[,] m = Play.Game().matrixEnemy;
		List<int[]> cells = new List<int[]>();
		// The comparison against `ship` picks one side, so the true and false calls split the
		// hundred cells between them.
		for (int r = 0; r < 10; r++)
			for (int c = 0; c < 10; c++)
				if ((m[r, c] != "0" && m[r, c] != "1") == ship) cells.Add(new[] { r, c });
		return cells;
	}

	public static void Shoot(Host h, int[] cell, double wait)
	{
		h.Run("tap enemy " + cell[0] + " " + cell[1]);
		// The invariant culture keeps "3.5" from being written as "3,5" under a comma-decimal
		// locale.
		h.Run("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	// the state icon drawn while it is my turn
	public const string MyTurn = "(custom31)";

	// game time passes, a second at a time (at most a minute), until `show` has one of the texts
	public static void Until(Host h, params string[] texts)
	{
		// Stops as soon as any text appears; after sixty waits it returns anyway and leaves the
		// failure to the caller's assertions.
		for (int s = 0; s < 60 && !texts.Any(h.Run("show").Contains); s++) h.Run("wait 1");
	}

	public static int Pref(string key)
	{
		return Play.Sys().ppScript.GetInt(key);
	}

	// the number of the battle's button in the menu: the empty button just before the label
	public static string BattleButton(Host h, string label)
	{
		// If the label is missing, `at` is -1, Take yields nothing and Last throws, which fails
		// the test.
		string[] lines = h.Run("show").Split('\n');
		int at = Array.FindIndex(lines, l => l.Contains("Label \"" + label + "\""));
		string b = lines.Take(at).Last(l => l.Contains("Button \"\""));
		// Takes the digits between '#' and the first space, so "#12 Button" gives "12".
		return b.Substring(1, b.IndexOf(' ') - 1);
	}

	// the number of the last control whose `show` line has all these parts
	public static string Num(Host h, params string[] parts)
	{
		// Unlike Menu.Num, this matches plain substrings and takes the last matching line.
		string line = h.Run("show").Split('\n').Last(l => l.StartsWith("#") && parts.All(l.Contains));
		return line.Substring(1, line.IndexOf(' ') - 1);
	}

	// bobby (b) challenges alice (a): two accounts on one server file
	public static void Challenge(string a, string b, string server)
	{
		// Alice registers first so she already exists when bobby searches for her.
		Play.Registered(a, server, "a@x.com", "alice");
		Host h = Play.Registered(b, server, "b@x.com", "bobby");
		h.Run("click New battle");
		h.Run("wait 0.5");
		// Three letters are typed because suggestions only appear from the third letter on.
		h.Run("type " + Num(h, "TextField") + " ali");
		h.Run("wait 0.5");
		h.Run("click alice");
		h.Run("wait 0.5");
		// After the suggestion is clicked there are two "alice" buttons; the last one is taken.
		h.Run("click " + Num(h, "Button \"alice\""));
		h.Run("wait 0.5");
		h.Run("click Start");
		h.Run("wait 1");
		// OK closes the popup that follows the challenge.
		h.Run("click OK");
		h.Run("wait 1");
	}

	// a player logs in by itself (seeded: the ships placed at random are the same every run)
	public static Host LogIn(string prefs, string server)
	{
		return Play.Start(prefs, server, "--seed", "1");
	}

	// ... and enters the battle listed with that label
	public static Host Enter(string prefs, string server, string label)
	{
		return Open(LogIn(prefs, server), label);
	}

	public static Host Open(Host h, string label)
	{
		// The battle's own button has no text, so it is found through the label that follows it.
		h.Run("click " + BattleButton(h, label));
		h.Run("wait 0.5");
		return h;
	}

	// alice takes the challenge: OK, ships placed at random, Start; her turn
	public static Host Accept(Host h)
	{
		// The challenge is listed under "Your turn" in alice's menu, which is why that label opens
		// it.
		Open(h, "Your turn");
		h.Run("click OK");
		h.Run("wait 0.5");
		h.Run("click Start");
		h.Run("wait 1");
		return h;
	}

	// the one game on the server, as the account sees it (alice is "1", bobby "2"): id, from, to, title, message
	public static string[] ServerGame(string account)
	{
		string[,] g = KagnServer.Games(account);
		// A second game on the server file fails the test here instead of giving the wrong row.
		Assert.Equal(1, g.GetLength(0));
		return new[] { g[0, 0], g[0, 1], g[0, 2], g[0, 3], g[0, 4] };
	}
}

public class BattleTests
{
	/// <summary>
	/// With seed 1, the three-cell ship 'c' lies in row 4, columns 7 to 9. A drag from its middle
	/// cell (4,8) to (8,4) moves it so that (8,4) holds 'c' and row 4 is cleared there. A tap on
	/// the ship changes its cells but keeps its three 'c', and row 0 stays as it was. Random then
	/// places 19 ship cells, the sum of the six sizes 2+2+3+3+4+5.
	/// </summary>
	[Fact]
	public void PlacingShips_RandomDragAndTap()
	{
		Host h = Sea.Training(1);
		string[] before = Sea.Grid(h, "mine");
		Assert.Equal(".f.eeeeccc", before[4]);
		Assert.Equal('.', before[8][4]);
		h.Run("down mine 4 8");
		h.Run("wait 0.5");
		h.Run("move mine 8 4");
		h.Run("up mine 8 4");
		string[] dragged = Sea.Grid(h, "mine");
		Assert.Equal('c', dragged[8][4]);
		Assert.Equal(3, Sea.Count(dragged, ch => ch == 'c'));
		Assert.All(new[] { 7, 8, 9 }, c => Assert.Equal('.', dragged[4][c]));
		h.Run("tap mine 8 4");
		string[] turned = Sea.Grid(h, "mine");
		Assert.NotEqual(dragged, turned);
		Assert.Equal(3, Sea.Count(turned, ch => ch == 'c'));
		Assert.Equal(dragged[0], turned[0]);
		h.Run("click Random");
		string[] random = Sea.Grid(h, "mine");
		Assert.NotEqual(turned, random);
		Assert.Equal(19, Sea.Count(random, ch => ch != '.'));
	}

	/// <summary>
	/// Every enemy ship cell is shot, with a 3.5 second wait after each. The game must not be over
	/// before the last shot, and afterwards all 19 cells show 'X'.
	/// </summary>
	[Fact]
	public void TrainingWonAgainstTheCpu_OkBackToTheMenu()
	{
		// OK takes the player back to the Start scene, whose name opens the `show` text.
		Host h = Sea.Started(2);
		List<int[]> ships = Sea.Enemy(true);
		for (int i = 0; i < ships.Count; i++)
		{
			Assert.DoesNotContain("Game over", h.Run("show"));
			Sea.Shoot(h, ships[i], 3.5);
		}
		Assert.Equal(19, Sea.Count(Sea.Grid(h, "enemy"), ch => ch == 'X'));
		string end = h.Run("show");
		Assert.Contains("\"Game over\"", end);
		Assert.Contains("\"You won!\"", end);
		h.Run("click OK");
		h.Run("wait 0.5");
		Assert.StartsWith("Start", h.Run("show"));
		Assert.Contains("Training", h.Run("show"));
	}

	[Fact]
	public void TrainingLostAgainstTheCpu()
	{
		// Only water is shot, so every shot hands the turn to the CPU, and Until waits for either
		// the turn icon or the end. The loop also stops if the 81 water cells run out.
		Host h = Sea.Started(3);
		List<int[]> water = Sea.Enemy(false);
		for (int i = 0; i < water.Count && !h.Run("show").Contains("Game over"); i++)
		{
			Sea.Shoot(h, water[i], 3.5);
			Sea.Until(h, Sea.MyTurn, "Game over");
		}
		// Hit cells keep upper case, so 19 upper-case letters on my grid means every one of my
		// ship cells was hit.
		Assert.Equal(19, Sea.Count(Sea.Grid(h, "mine"), char.IsUpper));
		Assert.Contains("\"You lost!\"", h.Run("show"));
		h.Run("click OK");
		h.Run("wait 0.5");
		Assert.Contains("Training", h.Run("show"));
	}

	[Fact]
	public void TrainingWeapons_RadarShowsThenHides_MeteorHitsFourCells()
	{
		// A 3 pixel move on the weapon button counts as a tap and picks the Radar. The 40 pixel
		// move later counts as a swipe and picks the Meteor.
		Host h = Sea.Started(4);
		int[] ship = Sea.Enemy(true)[0];
		h.Run("down 760 20"); // held a few frames, a hand's small shake: a tap, not a swipe
		h.Run("move 763 20");
		h.Run("wait 0.2");
		h.Run("up 763 20");
		Assert.Contains("\"Radar \"", h.Run("show"));
		Sea.Shoot(h, ship, 0.1);
		string[] found = Sea.Grid(h, "enemy");
		// Radar shows the found ship cell as 'R' and hides it again within four seconds.
		Assert.Equal('R', found[ship[0]][ship[1]]);
		h.Run("wait 4");
		Assert.Equal(0, Sea.Count(Sea.Grid(h, "enemy"), ch => ch != '.'));
		h.Run("down 760 20");
		h.Run("move 800 20");
		h.Run("up 800 20");
		Assert.Contains("\"Meteor \"", h.Run("show"));
		Sea.Shoot(h, ship, 2.5);
		// The Meteor at the same cell marks four cells as hit or miss.
		Assert.Equal(4, Sea.Count(Sea.Grid(h, "enemy"), ch => ch == 'X' || ch == 'o'));
	}

	[Fact]
	public void TrainingLeftWithBack_ResumesWithTheSameBoards()
	{
		// The miss gets an 8 second wait so the CPU's turn is over before the boards are copied.
		Host h = Sea.Started(5);
		Sea.Shoot(h, Sea.Enemy(true)[0], 3.5);
		Sea.Shoot(h, Sea.Enemy(false)[0], 8);
		string[] enemy = Sea.Grid(h, "enemy"), mine = Sea.Grid(h, "mine");
		Assert.Equal(1, Sea.Count(enemy, ch => ch == 'X'));
		Assert.Equal(1, Sea.Count(enemy, ch => ch == 'o'));
		h.Run("click BACK");
		h.Run("wait 1");
		Assert.StartsWith("Start", h.Run("show"));
		h.Run("click Training");
		h.Run("wait 0.5");
		Assert.Equal(enemy, Sea.Grid(h, "enemy"));
		Assert.Equal(mine, Sea.Grid(h, "mine"));
	}

	[Fact]
	public void HoldingTheViewButton_ShowsTheWaitingViewUntilReleased()
	{
		Host h = Sea.Started(6);
		// Reads the number after "field of view: " in the `board` text, with the invariant
		// culture.
		Func<double> fov = () => double.Parse(h.Run("board").Split("field of view: ")[1], System.Globalization.CultureInfo.InvariantCulture);
		// The ranges leave room for a camera still moving after the one second waits.
		Assert.InRange(fov(), 44, 50);
		h.Run("down view");
		h.Run("wait 1");
		Assert.InRange(fov(), 70, 75);
		h.Run("up view");
		h.Run("wait 1");
		Assert.InRange(fov(), 44, 50);
	}
}

public class MultiplayerTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own prefs and server files.
	/// </summary>
	readonly string a = Play.NewFile(), b = Play.NewFile(), server = Play.NewFile();

	[Fact]
	public void TurnsThroughTheServerToTheEnd()
	{
		// Alice is account "1" and bobby account "2", so each ServerGame("1") call reads the
		// single game shared by both.
		Sea.Challenge(a, b, server);
		Assert.Equal("sfida", Sea.ServerGame("1")[3]);
		Host h = Sea.Accept(Sea.LogIn(a, server));
		Sea.Shoot(h, Sea.Enemy(false)[0], 4);
		string turn = h.Run("show");
		// A miss ends the turn, and the server row then goes from 1 to 2 with the title "partita".
		Assert.Contains("\"Turn over\"", turn);
		Assert.Contains("Label \"1\" (label)", turn); // the level bar
		Assert.Equal(new[] { "1", "2", "partita" }, Sea.ServerGame("1").Skip(1).Take(3));
		h.Run("click OK");

		h = Sea.Enter(b, server, "Your turn");
		// The four second wait lets the opponent's shot be replayed before its popup is read.
		h.Run("wait 4");
		Assert.Contains("Your opponent attacked", h.Run("show"));
		h.Run("click OK");
		Sea.Shoot(h, Sea.Enemy(false)[0], 4);
		Assert.Contains("\"Turn over\"", h.Run("show"));
		Assert.Equal("2", Sea.ServerGame("1")[1]);

		h = Sea.Enter(a, server, "Your turn");
		h.Run("wait 4");
		h.Run("click OK");
		int exp = Sea.Pref("exp"), money = Sea.Pref("money");
		// All 19 hits are in one turn with no miss. The asserts expect 19×20 exp plus 100, which
		// is 480, and 19 coins plus 10, which is 29. The hit and miss rates match the per-turn
		// test in BattleRules, so the 100 and the 10 come with the win.
		foreach (int[] ship in Sea.Enemy(true)) Sea.Shoot(h, ship, 3.5);
		h.Run("wait 1");
		Assert.Equal(exp + 19 * 20 + 100, Sea.Pref("exp"));
		Assert.Equal(money + 19 + 10, Sea.Pref("money"));
		string end = h.Run("show");
		Assert.Contains("\"Game over\"", end);
		Assert.Contains("\"You won!\"", end);
		Assert.Equal(new[] { "1", "2", "fine" }, Sea.ServerGame("1").Skip(1).Take(3));

		h = Sea.Enter(b, server, "You lost!");
		h.Run("wait 32"); // the winner's 19 shots are shown one by one
		Assert.Contains("Label \"You lost!\" (label)", h.Run("show"));
	}

	/// <summary>
	/// A level 1 account gets the level popup. With level 4 and 50 coins, the Radar shot leaves 10
	/// coins, so it costs 40 here. With 10 coins the Meteor asks about the store, and "Si" opens it
	/// without taking any coins.
	/// </summary>
	[Fact]
	public void Weapons_LevelPopup_MoneyPopupOpensTheStore_Payment()
	{
		Sea.Challenge(a, b, server);
		Host h = Sea.Accept(Sea.LogIn(a, server));
		h.Run("tap 760 20");
		Assert.Contains("\"You need level 2 to use this weapon\"", h.Run("show"));
		h.Run("click OK");
		h.Run("wait 0.1");
		h.Run("click BACK");
		h.Run("wait 1");

		Play.Sys().ppScript.SetInt("level", 4);
		Play.Sys().ppScript.SetInt("money", 50);
		// Accept opens the same "Your turn" battle again, now with the raised prefs.
		Sea.Accept(h);
		h.Run("tap 760 20");
		Sea.Shoot(h, Sea.Enemy(true)[0], 0.1);
		Assert.Equal(10, Sea.Pref("money"));
		Assert.Contains("Button \"10\" (custom28)", h.Run("show"));
		h.Run("wait 4");
		h.Run("down 760 20");
		h.Run("move 800 20");
		h.Run("up 800 20");
		Assert.Contains("\"Not enough coins for this weapon. Go to the store?\"", h.Run("show"));
		h.Run("click Si");
		Assert.Contains("\"120 coins\"", h.Run("show"));
		Assert.Equal(10, Sea.Pref("money"));
	}

	[Fact]
	public void CoinsButton_OpensTheStoreOverTheBattle_BackClosesIt()
	{
		Sea.Challenge(a, b, server);
		Host h = Sea.Accept(Sea.LogIn(a, server));
		Assert.DoesNotContain("120 coins", h.Run("show"));
		// The coin button (custom28) opens the store on top of the Game scene, and its Back button
		// closes only the store.
		h.Run("click " + Sea.Num(h, "(custom28)"));
		string store = h.Run("show");
		Assert.StartsWith("Game", store);
		Assert.Contains("\"120 coins\"", store);
		h.Run("click " + Sea.Num(h, "Button \"Back\""));
		string after = h.Run("show");
		Assert.DoesNotContain("120 coins", after);
		Assert.Contains("\"BACK\"", after);
		Assert.StartsWith("Game", after);
	}

	[Fact]
	public void WonWithTheMeteor_TheGameEndsWithOneMeteorMarker()
	{
		// bobby's grid as alice found it: one ship cell left, four cells not shot yet
		char[] grid = Menu.Ships.ToUpper().ToCharArray();
		// All letters are uppercased first. Then the first letter is lowercased, leaving one ship
		// cell not yet hit.
		int last = Array.FindIndex(grid, char.IsLetter), free = 0;
		grid[last] = char.ToLower(grid[last]);
		// `free++ >= 3` compares the old count, so the first three '0' cells stay '0' and every
		// later one becomes '1'. That leaves four cells unshot in all.
		for (int i = 0; i < 100; i++) if (grid[i] == '0' && free++ >= 3) grid[i] = '1';
		(string prefs, string al) = Menu.Player(server, "a@x.com", "alice");
		// The game goes from bobby to alice with the built grid as the first part. For the
		// receiver that part is the enemy grid, as in the Partita test.
		KagnServer.CreateGame(Menu.Player(server, "b@x.com", "bobby").id, al, new string(grid) + "-" + Menu.Ships + "-", "partita", "1");
		Host h = Sea.LogIn(prefs, server);
		Play.Sys().ppScript.SetInt("level", 4);
		Play.Sys().ppScript.SetInt("money", 500);
		Sea.Open(h, "Your turn");
		h.Run("wait 2");
		h.Run("click OK");
		h.Run("down 760 20");
		h.Run("move 800 20");
		h.Run("up 800 20");
		// `last` is a cell index from 0 to 99, so 23 becomes row 2, column 3.
		Sea.Shoot(h, new[] { last / 10, last % 10 }, 5);
		Assert.Contains("\"You won!\"", h.Run("show"));
		string[] game = Sea.ServerGame(al);
		Assert.Equal("fine", game[3]);
		Assert.EndsWith(",m", game[4]);
	}

	[Fact]
	public void TurnKeptWhileTheServerIsOut_SentAtTheNextLogIn()
	{
		Sea.Challenge(a, b, server);
		Host h = Sea.Accept(Sea.LogIn(a, server));
		// Offline is a static flag and is reset in finally, so a failing shot cannot leave the
		// server down for later tests.
		KagnServer.Offline = true;
		try { Sea.Shoot(h, Sea.Enemy(false)[0], 4); }
		finally { KagnServer.Offline = false; }
		PlayerPrefsScript pp = Play.Sys().ppScript;
		string msg = pp.GetString("msgServer");
		// The unsent turn is kept in the prefs as game id, title and message, while the server row
		// still shows "sfida".
		Assert.Equal("1", pp.GetString("idGame"));
		Assert.Equal("partita", pp.GetString("titleGame"));
		Assert.Equal("sfida", Sea.ServerGame("1")[3]);

		// The next start of alice's prefs sends the kept message and clears the keys afterwards.
		Play.Start(a, server);
		Assert.Equal(new[] { "1", "2", "partita", msg }, Sea.ServerGame("1").Skip(1));
		Assert.Equal("", Play.Sys().ppScript.GetString("idGame"));
		Assert.Equal("", Play.Sys().ppScript.GetString("msgServer"));
	}
}

public class BattleRules
{
	[Fact]
	public void Partita_MyGridDependsOnWhoSentTheMessage_ShortMessageIsAnError()
	{
		// Both grid parts are 100 characters. The sender reads its own grid from the first part
		// and the enemy grid from the second, and the receiver reads them the other way round. A
		// second part of 99 characters makes Errore true.
		string first = new string('a', 100), second = new string('0', 99) + "1";
		string msg = first + "-" + second + "-11,n";
		Partita sent = new Partita("bobby", "7", "2", "partita", msg, "1", "2", true);
		Partita received = new Partita("alice", "7", "1", "partita", msg, "1", "2", false);
		Assert.Equal("a", sent.GetMyMatrix()[9, 9]);
		Assert.Equal("1", sent.GetMatrixEnemy()[9, 9]);
		Assert.Equal("1", received.GetMyMatrix()[9, 9]);
		Assert.Equal("a", received.GetMatrixEnemy()[0, 0]);
		Assert.False(sent.Errore());
		Assert.True(new Partita("x", "7", "2", "partita", first + "-" + second.Substring(1), "1", "2", true).Errore());
	}

	[Fact]
	public void Traduci_GridCodesToLettersAndBack_HitsKeepUpperCase()
	{
		Host h = Sea.Started(7);
		GameController gm = Play.Game();
		string[,] m = new string[10, 10];
		for (int r = 0; r < 10; r++) for (int c = 0; c < 10; c++) m[r, c] = "0";
		m[0, 0] = "2c1"; m[1, 1] = "2C1"; m[2, 2] = "4f4"; m[3, 3] = "1";
		// These calls convert the codes one to one and back, keeping upper case as the hit mark.
		// The board draws a lower-case ship code as '.', an upper-case one as 'X' and "1" as 'o'.
		gm.Traduci(m, true, false);
		Assert.Equal(new[] { "f", "F", "u", "1", "0" }, new[] { m[0, 0], m[1, 1], m[2, 2], m[3, 3], m[4, 4] });
		gm.Traduci(m, false, true);
		Assert.Equal(new[] { "2c1", "2C1", "4f4", "1", "0" }, new[] { m[0, 0], m[1, 1], m[2, 2], m[3, 3], m[4, 4] });
		string[] enemy = Sea.Grid(h, "enemy");
		Assert.Equal(new[] { '.', 'X', '.', 'o' }, new[] { enemy[0][0], enemy[1][1], enemy[2][2], enemy[3][3] });
	}

	[Fact]
	public void ShipSunkWhenAllItsCellsAreHit()
	{
		Host h = Sea.Started(8);
		Nave first = Play.Game().controllerNaveNemica[0];
		// Codes starting "1a" belong to the first enemy ship, a two-cell ship, which is why
		// exactly two cells are expected.
		List<int[]> cells = Sea.Enemy(true).FindAll(c => Play.Game().matrixEnemy[c[0], c[1]].StartsWith("1a"));
		Assert.Equal(2, cells.Count);
		h.Run("wait 3"); // the opening tip is gone
		Sea.Shoot(h, cells[0], 3.5);
		Assert.Contains("\"Hit!\"", h.Run("show"));
		Assert.False(first.Affondata());
		Sea.Shoot(h, cells[1], 3.5);
		Assert.Contains("\"Ship destroyed!\"", h.Run("show"));
		Assert.True(first.Affondata());
		Assert.False(Play.Game().controllerNaveNemica[1].Affondata());
	}

	[Fact]
	public void RandomPlacement_SixShipsOfTheirSizesNeverOverlapping()
	{
		Sea.Training(9);
		GameController gm = Play.Game();
		PosizionaNavi ps = gm.GetComponent<PosizionaNavi>();
		// Each seed is set just before PosizionaACaso. The cells are then grouped by their
		// two-character ship code and each group lists its third characters. "2c:012" means ship
		// 2c holds three cells with parts 0, 1 and 2. A cell written over by another ship would
		// drop a part, so the fixed string proves the six ships never overlap.
		for (int seed = 1; seed <= 1000; seed++)
		{
			UnityEngine.Random.seed = seed;
			ps.PosizionaACaso(false);
			List<string> cells = gm.matrixPos.Cast<string>().Where(v => v != "0").OrderBy(v => v).ToList();
			string ships = string.Join(" ", cells.GroupBy(v => v.Substring(0, 2)).Select(g => g.Key + ":" + string.Concat(g.Select(v => v[2]))));
			Assert.True("1a:01 1b:01 2c:012 2d:012 3e:0123 4f:01234" == ships, "seed " + seed + ": " + ships);
		}
	}

	[Fact]
	public void CpuShootsNextToItsHit()
	{
		Host h = Sea.Started(10);
		List<int[]> water = Sea.Enemy(false);
		string[] before = Sea.Grid(h, "mine");
		List<int[]> shots = new List<int[]>();
		// Each turn starts with a shot into water. Then my grid is polled every half second and
		// each changed cell is logged as a CPU shot with a hit flag. The loop ends once a hit is
		// no longer the last shot logged. On an empty list Exists returns false without calling
		// the lambda.
		for (int turn = 0; turn < water.Count && !shots.Exists(s => s[2] == 1 && s != shots[shots.Count - 1]); turn++)
		{
			Sea.Shoot(h, water[turn], 3.5);
			do
			{
				h.Run("wait 0.5");
				string[] now = Sea.Grid(h, "mine");
				for (int r = 0; r < 10; r++)
					for (int c = 0; c < 10; c++)
						if (now[r][c] != before[r][c]) shots.Add(new[] { r, c, char.IsUpper(now[r][c]) ? 1 : 0 });
				before = now;
			} while (!h.Run("show").Contains(Sea.MyTurn));
		}
		int hit = shots.FindIndex(s => s[2] == 1);
		Assert.InRange(hit, 0, shots.Count - 2);
		// The shot right after the first hit must be one step away, so the row and column
		// differences add up to 1.
		Assert.Equal(1, Math.Abs(shots[hit][0] - shots[hit + 1][0]) + Math.Abs(shots[hit][1] - shots[hit + 1][1]));
	}

	[Fact]
	public void ExperienceAndMoneyAfterATurn_PerHitAndPerMiss()
	{
		string a = Play.NewFile(), server = Play.NewFile();
		Sea.Challenge(a, Play.NewFile(), server);
		Host h = Sea.Accept(Sea.LogIn(a, server));
		// Two hits and one miss give 20+20+10 exp and 1+1 coins, so a miss earns 10 exp and no
		// coins.
		int exp = Sea.Pref("exp"), money = Sea.Pref("money");
		Sea.Shoot(h, Sea.Enemy(true)[0], 3.5);
		Sea.Shoot(h, Sea.Enemy(true)[1], 3.5);
		Sea.Shoot(h, Sea.Enemy(false)[0], 4);
		Assert.Contains("\"Turn over\"", h.Run("show"));
		Assert.Equal(exp + 20 + 20 + 10, Sea.Pref("exp"));
		Assert.Equal(money + 1 + 1, Sea.Pref("money"));
	}

	[Fact]
	public void LevelBar_PastTheLevelFillsToTheRemainderOnTheNextLevel()
	{
		string a = Play.NewFile(), server = Play.NewFile();
		Sea.Challenge(a, Play.NewFile(), server);
		Host h = Sea.LogIn(a, server);
		Play.Sys().ppScript.SetInt("exp", 1330);
		Sea.Accept(h);
		// 1330 plus 10 for the miss is 1340, which passes the 1000 of level 1 by 340. The label
		// must then show level 2, with the bar's fill between 34 and 36.
		Sea.Shoot(h, Sea.Enemy(false)[0], 4); // a miss: 1340 points of the 1000 of level 1
		h.Run("wait 2");
		Assert.Contains("Label \"2\" (label)", h.Run("show"));
		Assert.InRange(Play.Game().GetComponent<GUIMessaggiFineTurno>().incBarra, 34, 36);
	}
}
