/*
 * Holds two fixed string tables, English and Italian, and looks texts up by key. Translate checks
 * lang on every call, so a switch made by NextLanguage takes effect on the next lookup without
 * rebuilding anything. The tables are filled lazily, in Awake or on the first Translate, whichever
 * comes first. InAppScript uses the store keys to describe its products.
 */
using UnityEngine;
using System.Collections;

// Testi del gioco in inglese e italiano
public class LanguageScript : MonoBehaviour {

	/// <summary>
	/// Only "it" selects Italian; any other value, including one that is neither en nor it, reads
	/// the English table.
	/// </summary>
	public string lang = "en";

	/// <summary>
	/// Null until Tabelle runs; textEn and textIt build new tables on every call, so these fields
	/// keep the single copy Translate uses.
	/// </summary>
	private Hashtable en;
	private Hashtable it;

	void Awake(){
		Tabelle();
	}

	/// <summary>
	/// Builds only the tables still missing, so later calls do nothing.
	/// </summary>
	private void Tabelle(){
		if (en == null)
			en = textEn();
		if (it == null)
			it = textIt();
	}

	// il testo nella lingua corrente, la chiave stessa se non c'è
	public string Translate(string key){
		// Called here as well so Translate works even when another script calls it before this
		// component's Awake.
		Tabelle();
		Hashtable t = (lang == "it") ? it : en;
		// A null key returns null and a missing key returns the key itself, never an exception.
		if (key != null && t.ContainsKey(key))
			return (string)t[key];
		return key;
	}

	// en -> it -> en
	public void NextLanguage(){
		// Any value other than en, even an unknown one, goes back to en.
		if (lang == "en")
			lang = "it";
		else
			lang = "en";
	}

	public Hashtable textEn(){
		// Hashtable.Add throws on a repeated key, so each key may appear only once per table, or
		// Tabelle throws on first use.
		Hashtable t = new Hashtable();
		t.Add("langName", "English");
		//generali
		t.Add("ok", "OK");
		t.Add("yes", "Yes");
		t.Add("no", "No");
		t.Add("back", "Back");
		t.Add("error", "Something went wrong, try again");
		t.Add("noconnection", "No connection");
		t.Add("reconnect", "Reconnect");
		t.Add("on", "On");
		t.Add("off", "Off");
		//login
		t.Add("FBlogin", "Log in with Facebook");
		t.Add("email", "E-mail");
		t.Add("password", "Password");
		t.Add("username", "User name");
		t.Add("login", "Log in");
		t.Add("insertEmail", "Enter your e-mail");
		t.Add("resetPsw", "Reset password");
		t.Add("errorEmail", "Invalid e-mail");
		t.Add("errorPass", "The password must have at least 4 characters");
		t.Add("wrongPass", "Wrong password");
		// Ends with a space because the e-mail address is appended after it.
		t.Add("passemailresult", "We sent a new password to ");
		t.Add("passemailerror", "No account with this e-mail");
		t.Add("chooseName", "Choose your user name");
		t.Add("change", "Change");
		t.Add("changeName", "Change name");
		t.Add("usernameTooShort", "The user name is too short");
		//menu
		t.Add("home", "Home");
		t.Add("store", "Store");
		t.Add("refresh", "Refresh");
		t.Add("stats", "Stats");
		t.Add("settings", "Settings");
		t.Add("pullRefresh", "Pull to refresh");
		t.Add("releaseRefresh", "Release to refresh");
		t.Add("training", "Training");
		t.Add("newBattles", "New battle");
		t.Add("currentBattles", "Current battles");
		t.Add("finishtBattles", "Finished battles");
		t.Add("yourturn", "Your turn");
		t.Add("notyourturn", "Their turn");
		t.Add("win", "You won!");
		t.Add("lose", "You lost!");
		t.Add("music", "Music");
		t.Add("credits", "Credits");
		t.Add("searchVs", "Search opponents");
		t.Add("randomVs", "Random opponent");
		t.Add("friend", "Friends");
		// delFriend1 and delFriend2 wrap a friend's name: "Remove " + name + " from your
		// friends?".
		t.Add("delFriend1", "Remove ");
		t.Add("delFriend2", " from your friends?");
		t.Add("delGame", "Delete this battle?");
		t.Add("areyousurequit", "Do you really want to quit?");
		//stats
		t.Add("money", "Coins");
		t.Add("lvl", "Level");
		t.Add("exp", "Experience");
		t.Add("won", "Won");
		t.Add("lost", "Lost");
		t.Add("miss", "Missed shots");
		t.Add("hit", "Hits");
		//store
		t.Add("noAds", "Remove the ads");
		t.Add("doublecoins", "Double the coins you win");
		// These keys match InAppScript's descrKeys, one per product.
		t.Add("120coins", "120 coins");
		t.Add("300coins", "300 coins");
		t.Add("600coins", "600 coins");
		t.Add("1500coins", "1500 coins");
		t.Add("10000coins", "10000 coins");
		//battaglia
		t.Add("start", "Start");
		t.Add("random", "Random");
		t.Add("gameover", "Game over");
		t.Add("turnend", "Turn over");
		t.Add("posenemy", "Your opponent is placing the ships");
		t.Add("posattack", "place your ships and attack");
		t.Add("waitenemy", "Wait for your opponent's move");
		t.Add("attackenemy", "Your opponent attacked");
		// Wrap a level number: "You need level " + 5 + " to use this weapon".
		t.Add("notEnoughLvlWeapon1", "You need level ");
		t.Add("notEnoughLvlWeapon2", " to use this weapon");
		t.Add("notEnoughMoneyWeapon", "Not enough coins for this weapon. Go to the store?");
		t.Add("noSpaceMeteor", "No room for the meteor here");
		t.Add("tippone0", "Tap the enemy grid to fire");
		t.Add("tippone1", "Hold the view button to see your ships");
		// Five numbered lines, 0 to 4; a key built with any other number is not found, and
		// Translate returns it unchanged.
		t.Add("commenthit0", "Hit!");
		t.Add("commenthit1", "Great shot!");
		t.Add("commenthit2", "Bullseye!");
		t.Add("commenthit3", "Keep firing!");
		t.Add("commenthit4", "They're burning!");
		t.Add("shootdown", "Ship destroyed!");
		t.Add("battleTip0", "Use your weapons to find the enemy ships");
		return t;
	}

	public Hashtable textIt(){
		// Should carry the same keys as textEn: a key missing here comes back from Translate in
		// Italian as the bare key, not as the English text.
		Hashtable t = new Hashtable();
		t.Add("langName", "Italiano");
		//generali
		t.Add("ok", "OK");
		t.Add("yes", "Sì");
		t.Add("no", "No");
		t.Add("back", "Indietro");
		t.Add("error", "Qualcosa è andato storto, riprova");
		t.Add("noconnection", "Nessuna connessione");
		t.Add("reconnect", "Riconnetti");
		t.Add("on", "Attiva");
		t.Add("off", "Spenta");
		//login
		t.Add("FBlogin", "Entra con Facebook");
		t.Add("email", "E-mail");
		t.Add("password", "Password");
		t.Add("username", "Nome utente");
		t.Add("login", "Entra");
		t.Add("insertEmail", "Scrivi la tua e-mail");
		t.Add("resetPsw", "Recupera password");
		t.Add("errorEmail", "E-mail non valida");
		t.Add("errorPass", "La password deve avere almeno 4 caratteri");
		t.Add("wrongPass", "Password sbagliata");
		// Trailing space for the address, as in the English table.
		t.Add("passemailresult", "Abbiamo mandato una nuova password a ");
		t.Add("passemailerror", "Nessun account con questa e-mail");
		t.Add("chooseName", "Scegli il tuo nome utente");
		t.Add("change", "Cambia");
		t.Add("changeName", "Cambia nome");
		t.Add("usernameTooShort", "Il nome utente è troppo corto");
		//menu
		t.Add("home", "Home");
		t.Add("store", "Negozio");
		t.Add("refresh", "Aggiorna");
		t.Add("stats", "Statistiche");
		t.Add("settings", "Impostazioni");
		t.Add("pullRefresh", "Tira per aggiornare");
		t.Add("releaseRefresh", "Rilascia per aggiornare");
		t.Add("training", "Allenamento");
		t.Add("newBattles", "Nuova battaglia");
		t.Add("currentBattles", "Battaglie in corso");
		t.Add("finishtBattles", "Battaglie finite");
		t.Add("yourturn", "Tocca a te");
		t.Add("notyourturn", "Tocca all'avversario");
		t.Add("win", "Hai vinto!");
		t.Add("lose", "Hai perso!");
		t.Add("music", "Musica");
		t.Add("credits", "Riconoscimenti");
		t.Add("searchVs", "Cerca avversari");
		t.Add("randomVs", "Avversario casuale");
		t.Add("friend", "Amici");
		// Same split around the friend's name as delFriend1 and delFriend2 in English.
		t.Add("delFriend1", "Togliere ");
		t.Add("delFriend2", " dagli amici?");
		t.Add("delGame", "Eliminare questa battaglia?");
		t.Add("areyousurequit", "Vuoi davvero uscire?");
		//statistiche
		t.Add("money", "Monete");
		t.Add("lvl", "Livello");
		t.Add("exp", "Esperienza");
		t.Add("won", "Vinte");
		t.Add("lost", "Perse");
		t.Add("miss", "Colpi a vuoto");
		t.Add("hit", "Colpi a segno");
		//negozio
		t.Add("noAds", "Togli la pubblicità");
		t.Add("doublecoins", "Raddoppia le monete vinte");
		t.Add("120coins", "120 monete");
		t.Add("300coins", "300 monete");
		t.Add("600coins", "600 monete");
		t.Add("1500coins", "1500 monete");
		t.Add("10000coins", "10000 monete");
		//battaglia
		t.Add("start", "Via");
		t.Add("random", "Casuale");
		t.Add("gameover", "Fine partita");
		t.Add("turnend", "Fine turno");
		t.Add("posenemy", "L'avversario sta posizionando le navi");
		// Starts lower case like its English pair.
		t.Add("posattack", "posiziona le navi e attacca");
		t.Add("waitenemy", "Aspetta la mossa dell'avversario");
		t.Add("attackenemy", "L'avversario ha attaccato");
		t.Add("notEnoughLvlWeapon1", "Ti serve il livello ");
		t.Add("notEnoughLvlWeapon2", " per usare quest'arma");
		t.Add("notEnoughMoneyWeapon", "Non hai abbastanza monete per quest'arma. Vai al negozio?");
		t.Add("noSpaceMeteor", "Non c'è spazio per il meteorite qui");
		t.Add("tippone0", "Tocca la griglia nemica per sparare");
		t.Add("tippone1", "Tieni premuto il tasto vista per vedere le tue navi");
		t.Add("commenthit0", "Colpito!");
		t.Add("commenthit1", "Bel colpo!");
		t.Add("commenthit2", "Centro!");
		t.Add("commenthit3", "Continua a sparare!");
		t.Add("commenthit4", "Stanno bruciando!");
		t.Add("shootdown", "Nave distrutta!");
		t.Add("battleTip0", "Usa le armi per trovare le navi nemiche");
		return t;
	}
}
