// Stand-in for the game's KAGN server: in-process, in memory, optionally kept in a JSON file; not the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class KagnServer
{
	class Account
	{
		public string Id { get; set; } = "";
		public string Email { get; set; } = "";
		public string Password { get; set; } = "";
		public string Token { get; set; } = "";
		public string UserName { get; set; } = "";
		public string Social { get; set; } = "";
		public Dictionary<string, string> Prefs { get; set; } = new Dictionary<string, string>();
		public List<string> Friends { get; set; } = new List<string>();
	}

	class Game
	{
		public int Id { get; set; }
		public string From { get; set; } = "";
		public string To { get; set; } = "";
		public string Message { get; set; } = "";
		public string Title { get; set; } = "";
		public string Type { get; set; } = "";
	}

	class Data
	{
		public int NextGame { get; set; } = 1;
		public List<Account> Accounts { get; set; } = new List<Account>();
		public List<Game> Games { get; set; } = new List<Game>();
	}

	static Data data = new Data();
	static string file;

	/// <summary>When true the server can't be reached (the client checks it).</summary>
	public static bool Offline;

	/// <summary>Keeps the data in a file (null: memory only); loaded now when it exists.</summary>
	public static void Open(string path)
	{
		file = path;
		data = new Data();
		Load();
	}

	/// <summary>Forgets everything: no data, no file, reachable.</summary>
	public static void Reset()
	{
		data = new Data();
		file = null;
		Offline = false;
	}

	// ---- accounts ----

	/// <summary>Logs in with the password or the account's token; an unknown e-mail makes the account. Answers the id and the token
	/// (kept by the client in place of the password), or null with error (1 no e-mail, 2 wrong password).</summary>
	public static string Login(string email, string password, string social, out string userName, out bool registered, out int error, out string token)
	{
		userName = "";
		token = "";
		registered = false;
		error = 0;
		Load();
		email = email.Trim();
		if (email.Length == 0) {
			error = 1;
			return null;
		}
		Account a = ByEmail(email);
		if (a == null) {
			a = new Account { Id = (data.Accounts.Count + 1).ToString(), Email = email, Password = password, Social = social };
			data.Accounts.Add(a);
			registered = true;
			Save();
		}
		else if (a.Password != password && (a.Token.Length == 0 || a.Token != password)) {
			error = 2;
			return null;
		}
		if (a.Token.Length == 0) {
			a.Token = Guid.NewGuid().ToString("N");
			Save();
		}
		token = a.Token;
		userName = a.UserName;
		return a.Id;
	}

	/// <summary>True when the e-mail has an account (the reminder would be sent).</summary>
	public static bool RemindPassword(string email)
	{
		Load();
		return ByEmail(email.Trim()) != null;
	}

	public static bool ChangeName(string id, string name)
	{
		Load();
		Account a = ById(id);
		if (a == null || string.IsNullOrEmpty(name))
			return false;
		a.UserName = name;
		Save();
		return true;
	}

	/// <summary>Stores the account's prefs (key, value), replacing those with the same key.</summary>
	public static bool StorePrefs(string id, Dictionary<string, string> prefs)
	{
		Load();
		Account a = ById(id);
		if (a == null || prefs == null)
			return false;
		foreach (var p in prefs)
			a.Prefs[p.Key] = p.Value;
		Save();
		return true;
	}

	/// <summary>Accounts whose user name contains text (case ignored), not oneself: rows id, name, social.</summary>
	public static string[,] Search(string id, string text)
	{
		Load();
		var found = new List<Account>();
		if (!string.IsNullOrEmpty(text))
			foreach (Account a in data.Accounts)
				if (a.Id != id && a.UserName.Length > 0 && a.UserName.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
					found.Add(a);
		return Rows(found);
	}

	/// <summary>A random other account with a user name, preferring those not yet friends: {id, name, social}, or null.</summary>
	public static string[] RandomUser(string id)
	{
		Load();
		Account me = ById(id);
		var all = new List<Account>();
		var fresh = new List<Account>();
		foreach (Account a in data.Accounts) {
			if (a.Id == id || a.UserName.Length == 0)
				continue;
			all.Add(a);
			if (me == null || !me.Friends.Contains(a.Id))
				fresh.Add(a);
		}
		List<Account> pool = fresh.Count > 0 ? fresh : all;
		if (pool.Count == 0)
			return null;
		Account r = pool[UnityEngine.Random.Range(0, pool.Count)];
		return new string[] { r.Id, r.UserName, r.Social };
	}

	// ---- friends ----

	public static bool AddFriend(string id, string friendId)
	{
		Load();
		Account a = ById(id);
		if (a == null || ById(friendId) == null || friendId == id)
			return false;
		if (!a.Friends.Contains(friendId)) {
			a.Friends.Add(friendId);
			Save();
		}
		return true;
	}

	public static bool DeleteFriend(string id, string friendId)
	{
		Load();
		Account a = ById(id);
		if (a == null || !a.Friends.Remove(friendId))
			return false;
		Save();
		return true;
	}

	/// <summary>The account's friends: rows id, name, social.</summary>
	public static string[,] Friends(string id)
	{
		Load();
		var list = new List<Account>();
		Account a = ById(id);
		if (a != null)
			foreach (string f in a.Friends) {
				Account b = ById(f);
				if (b != null)
					list.Add(b);
			}
		return Rows(list);
	}

	// ---- games ----

	/// <summary>A new game from one account to another: its id, or -1.</summary>
	public static int CreateGame(string from, string to, string message, string title, string type)
	{
		Load();
		if (ById(from) == null || ById(to) == null || from == to)
			return -1;
		var g = new Game { Id = data.NextGame++, From = from, To = to, Message = message, Title = title, Type = type };
		data.Games.Add(g);
		Save();
		return g.Id;
	}

	/// <summary>A new turn of an existing game (from = sender, to = the other): its id, or -1.</summary>
	public static int UpdateGame(string idGame, string from, string to, string message, string title, string type)
	{
		Load();
		Game g = GameById(idGame);
		if (g == null)
			return -1;
		g.From = from;
		g.To = to;
		g.Message = message;
		g.Title = title;
		g.Type = type;
		Save();
		return g.Id;
	}

	/// <summary>The account's games: rows id, from, to, title, message, type, other's id, other's name.</summary>
	public static string[,] Games(string id)
	{
		Load();
		var list = new List<Game>();
		foreach (Game g in data.Games)
			if (!string.IsNullOrEmpty(id) && (g.From == id || g.To == id))
				list.Add(g);
		var rows = new string[list.Count, 8];
		for (int i = 0; i < list.Count; i++) {
			Game g = list[i];
			string other = g.From == id ? g.To : g.From;
			Account o = ById(other);
			rows[i, 0] = g.Id.ToString();
			rows[i, 1] = g.From;
			rows[i, 2] = g.To;
			rows[i, 3] = g.Title;
			rows[i, 4] = g.Message;
			rows[i, 5] = g.Type;
			rows[i, 6] = other;
			rows[i, 7] = o == null ? "" : o.UserName;
		}
		return rows;
	}

	/// <summary>Deletes one of the account's games.</summary>
	public static bool DeleteGame(string id, string idGame)
	{
		Load();
		Game g = GameById(idGame);
		if (g == null || (g.From != id && g.To != id))
			return false;
		data.Games.Remove(g);
		Save();
		return true;
	}

	// ---- inside ----

	static Account ByEmail(string email)
	{
		if (email.Length == 0)
			return null;
		foreach (Account a in data.Accounts)
			if (string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase))
				return a;
		return null;
	}

	static Account ById(string id)
	{
		if (string.IsNullOrEmpty(id))
			return null;
		foreach (Account a in data.Accounts)
			if (a.Id == id)
				return a;
		return null;
	}

	static Game GameById(string idGame)
	{
		int n;
		if (!int.TryParse(idGame, out n))
			return null;
		foreach (Game g in data.Games)
			if (g.Id == n)
				return g;
		return null;
	}

	static string[,] Rows(List<Account> list)
	{
		var rows = new string[list.Count, 3];
		for (int i = 0; i < list.Count; i++) {
			rows[i, 0] = list[i].Id;
			rows[i, 1] = list[i].UserName;
			rows[i, 2] = list[i].Social;
		}
		return rows;
	}

	static void Load()
	{
		if (file != null && File.Exists(file))
			data = JsonSerializer.Deserialize<Data>(File.ReadAllText(file));
	}

	static void Save()
	{
		if (file != null)
			File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
	}
}
