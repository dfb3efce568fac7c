/*
 * Drives the Start scene's menu through the host with text commands and checks the controls
 * printed by `show`, finding them by their "#number" and regex patterns. It also checks the prefs,
 * the log-in state and the server rows. Menu.Do runs a sequence of commands and fails the test on
 * any refused one. Menu.Player creates a registered account on a server file and returns its prefs
 * file and server id, which lets several accounts share one server. The tests cover log-in, the
 * battle list, opponents, the screens, the store and popups; static store and server flags are
 * reset in finally blocks.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The menu (Start scene) driven through the host as a user drives it.
static class Menu
{
	// a well-formed game message: own grid with the ships, enemy grid empty
	public const string Ships = "hil00000000000000e000000000f000000rstg00p000q0u000o000000000n000ab0000m00cd0000000000000000000000000";
	/// <summary>
	/// Two 100-cell parts, each ending with '-', and nothing after the second one.
	/// </summary>
	public static readonly string Msg = Ships + "-" + new string('0', 100) + "-";

	// runs the commands; none may be refused by the host; answers the last output
	public static string Do(Host h, params string[] lines)
	{
		// With no lines given, the answer is the empty string.
		string last = string.Empty;
		foreach (string l in lines)
		{
			last = h.Run(l);
			// The command and its output go into the failure message, and the remaining commands
			// are not run.
			Assert.False(last.StartsWith("error"), l + " -> " + last);
		}
		return last;
	}

	// the number of the first control in `show` output matching the pattern
	public static int Num(string show, string pattern)
	{
		// The pattern is a regex, so callers escape the parentheses in control kinds; the first
		// match wins.
		Match m = Regex.Match(show, @"#(\d+) " + pattern);
		Assert.True(m.Success, "no control " + pattern + " in\n" + show);
		return int.Parse(m.Groups[1].Value);
	}

	public static int Count(string show, string pattern)
	{
		return Regex.Matches(show, pattern).Count;
	}

	// a registered player with a user name: its prefs file and server id
	public static (string prefs, string id) Player(string server, string email, string name)
	{
		string prefs = Play.NewFile();
		Play.Registered(prefs, server, email, name);
		// login_user is read right after registration, while this account is the one logged in.
		return (prefs, Play.Sys().loginScript.login_user);
	}
}

public class MenuLoginTests
{
	[Fact]
	public void StartUpOffline_ShowsNoConnectionAndReconnectLogsBackIn()
	{
		// The offline start leaves the server's static flag set, and the test clears it before
		// Reconnect.
		Host h = Play.Start(Play.NewFile(), Play.NewFile(), "--offline");
		string s = Menu.Do(h, "show");
		Assert.Contains("Label \"No connection\"", s);
		Assert.Contains("Button \"Reconnect\"", s);
		Assert.DoesNotContain("\"Log in\"", s);
		KagnServer.Offline = false;
		s = Menu.Do(h, "click Reconnect", "wait 1", "show");
		Assert.DoesNotContain("No connection", s);
		Assert.Contains("Button \"Log in\"", s);
	}

	[Fact]
	public void LogIn_FirstLogInRegistersAndAsksForAName()
	{
		Host h = Play.Start(Play.NewFile(), Play.NewFile());
		// An e-mail the server doesn't know registers a new account and moves on to choosing a
		// name.
		string s = Menu.Do(h, "type email new@mail.com", "type password secret1", "click Log in", "wait 1", "show");
		Assert.Contains("Label \"Choose your user name\"", s);
		Assert.Equal("register", Play.Sys().loginScript.login_type);
		Assert.True(Play.Sys().loginScript.login_ok);
	}

	[Fact]
	public void LogIn_WrongPasswordBadEmailShortPasswordAreRefusedWithTheirMessage()
	{
		string server = Play.NewFile();
		Menu.Player(server, "bob@mail.com", "bobby");
		Host h = Play.Start(Play.NewFile(), server);
		// The wrong password needs the server's answer, hence the wait. The bad e-mail and the
		// three-letter password are shown without any wait.
		string s = Menu.Do(h, "type email bob@mail.com", "type password wrong99", "click Log in", "wait 0.5", "show");
		Assert.Contains("Label \"Wrong password\"", s);
		s = Menu.Do(h, "type email not-an-email", "type password secret1", "click Log in", "show");
		Assert.Contains("Label \"Invalid e-mail\"", s);
		s = Menu.Do(h, "type email bob@mail.com", "type password abc", "click Log in", "show");
		Assert.Contains("Label \"The password must have at least 4 characters\"", s);
		Assert.False(Play.Sys().loginScript.login_ok);
	}

	[Fact]
	public void ChooseUserName_TooShortRefusedThenNameKept()
	{
		Host h = Play.Start(Play.NewFile(), Play.NewFile());
		Menu.Do(h, "type email new@mail.com", "type password secret1", "click Log in", "wait 1");
		// A two-letter name is refused and the Change button stays on screen.
		string s = Menu.Do(h, "type username ab", "click Change", "show");
		Assert.Contains("Label \"The user name is too short\"", s);
		Assert.Contains("Button \"Change\"", s);
		s = Menu.Do(h, "type username captain", "click Change", "wait 1", "show");
		Assert.Contains("Button \"HOME\"", s);
		Assert.Equal("captain", Play.Sys().ppScript.GetString("player_name"));
		Assert.Equal("captain", Play.Sys().loginScript.currentUser.username);
		// back from a battle, the named account gets the menu, not the name screen again
		s = Menu.Do(h, "click Training", "wait 0.5", "click Start", "wait 1", "click BACK", "wait 1", "show");
		Assert.Contains("Button \"HOME\"", s);
	}

	[Fact]
	public void ResetPassword_UnknownEmailErrorPopupKnownEmailPopupWithAddress()
	{
		string server = Play.NewFile();
		Menu.Player(server, "bob@mail.com", "bobby");
		Host h = Play.Start(Play.NewFile(), server);
		Menu.Do(h, "click Reset password", "wait 0.1");
		string s = Menu.Do(h, "type email nobody@mail.com", "click Reset password", "wait 0.5", "show");
		Assert.Contains("Label \"No account with this e-mail\"", s);
		Menu.Do(h, "click OK", "wait 0.1");
		s = Menu.Do(h, "type email bob@mail.com", "click Reset password", "wait 0.5", "show");
		Assert.Contains("Label \"We sent a new password to bob@mail.com\"", s);
		Assert.Contains("Button \"OK\"", s);
	}

	[Fact]
	public void FacebookLogIn_RefusedShowsTheErrorMessage()
	{
		Host h = Play.Start(Play.NewFile(), Play.NewFile());
		string s = Menu.Do(h, "show");
		// The Facebook log-in button has no text and is found by its control kind instead.
		s = Menu.Do(h, "click " + Menu.Num(s, "Button \"\" \\(custom37\\)"), "wait 0.2", "show");
		Assert.Contains("Label \"Something went wrong, try again\"", s);
		Assert.False(Play.Sys().loginScript.login_ok);
	}

	[Fact]
	public void NextStart_LogsInByItself()
	{
		string prefs = Play.NewFile(), server = Play.NewFile();
		Play.Registered(prefs, server, "bob@mail.com", "bobby");
		Host h = Play.Start(prefs, server);
		string s = Menu.Do(h, "show");
		Assert.Contains("Button \"HOME\"", s);
		Assert.DoesNotContain("\"Log in\"", s);
		Assert.Equal("bobby", Play.Sys().loginScript.currentUser.username);
		// The prefs file must not hold the password in plain text.
		Assert.DoesNotContain("secret1", System.IO.File.ReadAllText(prefs));
		// a start with the server out keeps the log-in for the start after it
		Play.Start(prefs, server, "--offline");
		Assert.Contains("Button \"HOME\"", Menu.Do(Play.Start(prefs, server), "show"));
	}

	[Fact]
	public void LogInScreen_AsksTheServerNothingBeforeTheLogIn()
	{
		// Built from a bare Host rather than Play.Start. The server going off is unseen because
		// the log-in screen makes no request.
		Host h = new Host("--prefs", Play.NewFile(), "--server", Play.NewFile());
		string s = Menu.Do(h, "show", "server off", "wait 1", "show");
		Assert.Contains("Button \"Log in\"", s);
		Assert.DoesNotContain("No connection", s);
	}
}

public class MenuBattleTests
{
	[Fact]
	public void BattleList_RefreshShowsYourTurnTheirTurnWonAndLost()
	{
		string server = Play.NewFile();
		string bob = Menu.Player(server, "bob@mail.com", "bobby").id;
		Host h = Play.Registered(Play.NewFile(), server, "al@mail.com", "alice");
		string al = Play.Sys().loginScript.login_user;
		// Four games in both directions and three titles. The menu was filled at log-in, before
		// they existed, so only REFRESH brings them in.
		KagnServer.CreateGame(bob, al, Menu.Msg, "sfida", "1");
		KagnServer.CreateGame(al, bob, Menu.Msg, "partita", "1");
		KagnServer.CreateGame(al, bob, Menu.Msg, "fine", "1");
		KagnServer.CreateGame(bob, al, Menu.Msg, "fine", "1");
		Assert.DoesNotContain("bobby", Menu.Do(h, "show"));
		string s = Menu.Do(h, "click REFRESH", "wait 1", "show");
		foreach (string t in new[] { "Current battles", "Your turn", "Their turn", "Finished battles", "You won!", "You lost!" })
			Assert.Contains("Label \"" + t + "\"", s);
		// One "bobby" label appears for each of the four games.
		Assert.Equal(4, Menu.Count(s, "Label \"bobby\""));
	}

	[Fact]
	public void FindOpponents_SuggestAfterThreeLettersAddFriendRandomOpponentDeleteFriend()
	{
		string server = Play.NewFile();
		Menu.Player(server, "bob@mail.com", "bobby");
		Menu.Player(server, "carla@mail.com", "carla");
		Host h = Play.Registered(Play.NewFile(), server, "al@mail.com", "alice");
		string s = Menu.Do(h, "click New battle", "show");
		int field = Menu.Num(s, "TextField");
		// Two letters give no suggestion; the third letter does.
		Assert.DoesNotContain("bobby", Menu.Do(h, "type " + field + " bo", "wait 0.5", "show"));
		s = Menu.Do(h, "type " + field + " bob", "wait 0.5", "click bobby", "wait 0.5", "show");
		Assert.Equal(2, Menu.Count(s, "Button \"bobby\"")); // the suggestion and the friend
		s = Menu.Do(h, "click Random opponent", "wait 0.5", "show");
		Assert.Contains("Button \"carla\"", s);
		Assert.Equal(2, KagnServer.Friends(Play.Sys().loginScript.login_user).GetLength(0));
		// The regex finds the bobby friend button directly followed by a custom36 button, and +1
		// clicks that second control.
		s = Menu.Do(h, "click " + (Menu.Num(s, "Button \"bobby\" \\(button\\)\n#\\d+ Button \"\" \\(custom36\\)") + 1), "show");
		Assert.Contains("Label \"Remove bobby from your friends?\"", s);
		s = Menu.Do(h, "click Yes", "wait 0.5", "show");
		// The suggestion button stays, so one "bobby" button is left after the friend is removed.
		Assert.Equal(1, Menu.Count(s, "Button \"bobby\""));
		Assert.Equal(1, KagnServer.Friends(Play.Sys().loginScript.login_user).GetLength(0));
	}

	[Fact]
	public void NewBattleWithFriend_OpensGameAndStartSendsTheChallenge()
	{
		string server = Play.NewFile();
		string bob = Menu.Player(server, "bob@mail.com", "bobby").id;
		(string prefs, string al) = Menu.Player(server, "al@mail.com", "alice");
		// The friendship is made on the server before the start, so bobby is already listed under
		// New battle.
		KagnServer.AddFriend(al, bob);
		Host h = Play.Start(prefs, server);
		string s = Menu.Do(h, "click New battle", "wait 0.1", "click bobby", "wait 1", "show");
		Assert.StartsWith("Game", s);
		Assert.Contains("Label \"bobby\"", s);
		s = Menu.Do(h, "click Start", "wait 1", "show");
		Assert.Contains("Label \"Your opponent is placing the ships\"", s);
		Menu.Do(h, "click OK", "wait 1");
		string[,] games = KagnServer.Games(bob);
		Assert.Equal(1, games.GetLength(0));
		Assert.Equal(al, games[0, 1]);
		Assert.Equal("sfida", games[0, 3]);
		Assert.StartsWith("Start", Menu.Do(h, "show"));
		// the server out: its popup stays, no challenge is said to be sent
		s = Menu.Do(h, "click New battle", "wait 0.1", "click bobby", "wait 1", "server off", "click Start", "wait 1", "show");
		Assert.Contains("Label \"No connection\"", s);
		Assert.DoesNotContain("placing the ships", s);
	}

	[Fact]
	public void EnterBattle_ClickingAChallengeOpensGameWithYourTurnPopup()
	{
		string server = Play.NewFile();
		(string prefs, string bob) = Menu.Player(server, "bob@mail.com", "bobby");
		string al = Menu.Player(server, "al@mail.com", "alice").id;
		KagnServer.CreateGame(al, bob, Menu.Msg, "sfida", "1");
		Host h = Play.Start(prefs, server);
		string s = Menu.Do(h, "show");
		// The battle's button is the control numbered just before its "Your turn" label.
		s = Menu.Do(h, "click " + (Menu.Num(s, "Label \"Your turn\"") - 1), "wait 1", "show");
		Assert.StartsWith("Game", s);
		Assert.Contains("Label \"Your turn: place your ships and attack\"", s);
	}

	[Fact]
	public void DeleteBattle_NoKeepsItYesDeletesIt()
	{
		string server = Play.NewFile();
		string bob = Menu.Player(server, "bob@mail.com", "bobby").id;
		(string prefs, string al) = Menu.Player(server, "al@mail.com", "alice");
		KagnServer.CreateGame(al, bob, Menu.Msg, "partita", "1");
		Host h = Play.Start(prefs, server);
		// The first custom36 button is the game's delete button. The same command is used again
		// for the Yes case.
		string trash = "click " + Menu.Num(Menu.Do(h, "show"), "Button \"\" \\(custom36\\)");
		string s = Menu.Do(h, trash, "show");
		Assert.Contains("Label \"Delete this battle?\"", s);
		s = Menu.Do(h, "click No", "wait 0.5", "show");
		Assert.Contains("Label \"Their turn\"", s);
		Assert.Equal(1, KagnServer.Games(al).GetLength(0));
		s = Menu.Do(h, trash, "show", "click Yes", "wait 0.5", "show");
		Assert.DoesNotContain("Their turn", s);
		Assert.Equal(0, KagnServer.Games(al).GetLength(0));
	}
}

public class MenuScreensTests
{
	static Host LoggedIn()
	{
		return Play.Registered(Play.NewFile(), Play.NewFile(), "al@mail.com", "alice");
	}

	[Fact]
	public void Stats_ShowTheNumbersFromPrefs()
	{
		Host h = LoggedIn();
		PlayerPrefsScript pp = Play.Sys().ppScript;
		pp.SetInt("money", 345); pp.SetInt("win", 7); pp.SetInt("fire", 21);
		string s = Menu.Do(h, "click STATS", "show");
		// Each label must be followed directly by the control holding its value. The level shows 1
		// without having been set.
		Assert.Matches("Label \"Coins\" \\(custom33\\)\n#\\d+ Label \"345\"", s);
		Assert.Matches("Label \"Level\" \\(custom33\\)\n#\\d+ Label \"1\"", s);
		Assert.Matches("Label \"Won\" \\(custom33\\)\n#\\d+ Label \"7\"", s);
		Assert.Matches("Label \"Hits\" \\(custom33\\)\n#\\d+ Label \"21\"", s);
	}

	[Fact]
	public void SettingsMusic_OffAndOnChangesPrefAndVolume()
	{
		Host h = LoggedIn();
		string s = Menu.Do(h, "click SETTINGS", "show");
		// The toggle is the control just before its label. Each click flips both the music pref
		// and the master volume between 0 and 1.
		s = Menu.Do(h, "click " + (Menu.Num(s, "Label \"Music: On\"") - 1), "show");
		Assert.Contains("Label \"Music: Off\"", s);
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
		s = Menu.Do(h, "click " + (Menu.Num(s, "Label \"Music: Off\"") - 1), "show");
		Assert.Contains("Label \"Music: On\"", s);
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(1f, MasterAudio.MasterVolumeLevel);
	}

	[Fact]
	public void SettingsLanguage_EnglishToItalianChangesTheLabels()
	{
		Host h = LoggedIn();
		string s = Menu.Do(h, "click SETTINGS", "show");
		// Clicking the control before "English" switches the menu to Italian labels.
		s = Menu.Do(h, "click " + (Menu.Num(s, "Label \"English\"") - 1), "show");
		Assert.Contains("Label \"Italiano\"", s);
		Assert.Contains("Button \"NEGOZIO\"", s);
		Assert.Contains("Label \"Musica: Attiva\"", s);
		Assert.Contains("Button \"Cambia nome\"", s);
		Assert.DoesNotContain("STORE", s);
	}

	[Fact]
	public void SettingsChangeName_TooShortRefusedThenRenamedOnServer()
	{
		Host h = LoggedIn();
		string s = Menu.Do(h, "click SETTINGS", "type username ab", "click Change name", "show");
		Assert.Contains("Label \"The user name is too short\"", s);
		Menu.Do(h, "type username admiral", "click Change name", "wait 1");
		Assert.Equal("admiral", Play.Sys().ppScript.GetString("player_name"));
		// Column 1 of the search result's first row holds the new name, showing that the rename
		// reached the server.
		Assert.Equal("admiral", KagnServer.Search("nobody", "admiral")[0, 1]);
	}

	[Fact]
	public void SettingsCredits_ListsTheCredits()
	{
		Host h = LoggedIn();
		string s = Menu.Do(h, "click SETTINGS", "show");
		// Only the credit headings and two of the names are checked.
		s = Menu.Do(h, "click " + (Menu.Num(s, "Label \"Credits\"") - 1), "show");
		Assert.Contains("Label \"GAME PROJECT BY \"", s);
		Assert.Contains("Label \"The Moretti Brothers\"", s);
		Assert.Contains("Label \"PROGRAMMING\"", s);
		Assert.Contains("Label \"Zoe Ricci\"", s);
	}

	[Fact]
	public void Store_SevenProductsWithPricesBuyingUnpaidKeepsMoney()
	{
		Host h = LoggedIn();
		string s = Menu.Do(h, "click STORE", "show");
		// Seven price labels end in '€'. The next pattern ties BASE PKG to its "120 coins" and
		// "0.89€" lines.
		Assert.Equal(7, Menu.Count(s, "Label \"[0-9.]+€\" \\(custom40\\)"));
		Assert.Matches("Label \"BASE PKG\".*\n.*\n.*Label \"120 coins\".*\n.*Label \"0.89€\"", s);
		s = Menu.Do(h, "click " + (Menu.Num(s, "Label \"BASE PKG\"") - 1), "wait 0.5", "show");
		// Without a paid answer from the purchase manager, money stays at its default of 100.
		Assert.Equal(100, Play.Sys().ppScript.GetInt("money"));
		Assert.Contains("Button \"100\" (custom28)", s);
	}

	[Fact]
	public void StoreUnreachable_ShowsReconnectThatFillsTheList()
	{
		// StoreReachable is static and is set back to true in finally, so later tests see a
		// reachable store.
		UM_InAppPurchaseManager.StoreReachable = false;
		try
		{
			Host h = LoggedIn();
			string s = Menu.Do(h, "click STORE", "show");
			Assert.Contains("Button \"Reconnect\"", s);
			Assert.DoesNotContain("€", s);
			UM_InAppPurchaseManager.StoreReachable = true;
			s = Menu.Do(h, "click Reconnect", "show");
			Assert.Equal(7, Menu.Count(s, "€\" \\(custom40\\)"));
		}
		finally { UM_InAppPurchaseManager.StoreReachable = true; }
	}

	[Fact]
	public void MoreGames_OpensTheStudioPage()
	{
		Host h = LoggedIn();
		string s = Menu.Do(h, "show");
		// The engine log must not hold an OpenURL call until the custom3 button is clicked.
		Assert.DoesNotContain(EngineHost.Log, l => l.Contains("OpenURL"));
		Menu.Do(h, "click " + Menu.Num(s, "Button \"\" \\(custom3\\)"));
		Assert.Contains(EngineHost.Log, l => l.Contains("OpenURL: https://www.facebook.com/ExampleGamesStudio"));
	}

	[Fact]
	public void EscapeQuit_NoKeepsRunningYesEnds()
	{
		Host h = LoggedIn();
		string s = Menu.Do(h, "key escape", "show");
		Assert.Contains("Label \"Do you really want to quit?\"", s);
		s = Menu.Do(h, "click No", "show");
		Assert.False(h.Ended);
		Assert.DoesNotContain("quit?", s);
		// Escape asks again, and Yes ends the host.
		Menu.Do(h, "key escape", "show", "click Yes");
		Assert.True(h.Ended);
	}

	[Fact]
	public void LoadingSpinner_ShowsWhileAServerCallIsOn()
	{
		Host h = LoggedIn();
		Assert.Equal("Start", Menu.Do(h, "show").Split('\n')[0]);
		// While a server call is running, " loading" is added to the scene name on the first line
		// of `show`.
		Assert.Equal("Start loading", Menu.Do(h, "click REFRESH", "show").Split('\n')[0]);
		Assert.Equal("Start", Menu.Do(h, "wait 1", "show").Split('\n')[0]);
	}
}

// a target for popups: records the callbacks it gets
public class PopupTarget : MonoBehaviour
{
	/// <summary>
	/// Collects each name passed to PopupCallback, in the order they arrive.
	/// </summary>
	public List<string> got = new List<string>();
	void PopupCallback(string name) { got.Add(name); }
}

public class MenuRulesTests
{
	[Fact]
	public void Popup_LoneOkSendsTheCallbackNoBesideYesOnlyCloses()
	{
		Host h = Play.Start(Play.NewFile(), Play.NewFile());
		PopupTarget t = new GameObject("target").AddComponent<PopupTarget>();
		SystemaGui gui = Play.Sys().sysGui;
		// Only the OK button is given, so it is the popup's lone button and sends the "lone"
		// callback.
		gui.OpenPopup(new GUIContent("one"), null, null, t.gameObject, "lone", new GUIContent("OK"));
		Menu.Do(h, "show", "click OK");
		Assert.Equal(new[] { "lone" }, t.got);
		Assert.False(gui.popup);
		// With Yes beside it, No only closes the popup, so the list keeps its single entry.
		gui.OpenPopup(new GUIContent("two"), null, new GUIContent("Yes"), t.gameObject, "pair", new GUIContent("No"));
		Menu.Do(h, "show", "click No");
		Assert.Equal(new[] { "lone" }, t.got);
		Assert.False(gui.popup);
	}

	[Fact]
	public void Prefs_DefaultUntilSetAndBoolsStoredAsZeroOne()
	{
		Play.Start(Play.NewFile(), Play.NewFile());
		PlayerPrefsScript pp = Play.Sys().ppScript;
		// Before any set, money reads 100, music true and weapon "000".
		Assert.Equal(100, pp.GetInt("money"));
		Assert.True(pp.GetBool("music"));
		Assert.Equal("000", pp.GetString("weapon"));
		pp.SetInt("money", 5);
		pp.SetBool("music", false);
		pp.SetBool("noads", true);
		Assert.Equal(5, pp.GetInt("money"));
		// Bools are stored in PlayerPrefs as 1 or 0.
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal(1, PlayerPrefs.GetInt("noads"));
		Assert.False(pp.GetBool("music"));
	}

	[Fact]
	public void PaidPurchase_BasePkgAdds120AndNoAdsSetsNoads()
	{
		// AnswerPaid is static and is reset in finally. A paid BASE PKG takes the default 100
		// coins to 220, and No ADS sets noads.
		UM_InAppPurchaseManager.AnswerPaid = true;
		try
		{
			Host h = Play.Registered(Play.NewFile(), Play.NewFile(), "al@mail.com", "alice");
			string s = Menu.Do(h, "click STORE", "show");
			s = Menu.Do(h, "click " + (Menu.Num(s, "Label \"BASE PKG\"") - 1), "wait 0.5", "show");
			Assert.Equal(220, Play.Sys().ppScript.GetInt("money"));
			Assert.Contains("Button \"220\" (custom28)", s);
			Menu.Do(h, "click " + (Menu.Num(s, "Label \"No ADS\"") - 1), "wait 0.5");
			Assert.True(Play.Sys().ppScript.GetBool("noads"));
		}
		finally { UM_InAppPurchaseManager.AnswerPaid = false; }
	}
}
