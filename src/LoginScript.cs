/*
 * Keeps the current user in memory and in PlayerPrefs under five keys, and wraps nkagn's login,
 * password reminder and prefs upload in coroutines that copy the results into public fields. Awake
 * reloads the saved user, Login fills it from the server and saves it again, and Logout clears the
 * saved keys and nkagn's login fields. Callers run the coroutines with StartCoroutine and read
 * login_ok, login_error or retrievePwd_ok after they finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//login al server KAGN (tramite nkagn); l'utente resta nel PlayerPrefs per il login automatico,
//con il gettone del server al posto della password
public class LoginScript : MonoBehaviour {

	public class User {
		public string email = string.Empty;
		public string username = string.Empty;
		public string password = string.Empty;
		public string social = string.Empty;
		public string id = string.Empty;
	}

	//chiavi del PlayerPrefs con i dati dell'utente
	private static readonly string[] userKeys = {"login_email","login_username","login_token","login_social","login_id"};

	public User currentUser = new User();
	public string login_user = string.Empty;
	public bool login_ok;
	public string login_type = string.Empty;
	public int login_error;
	public bool retrievePwd_ok;

	private SystemaScript sysScript;

	void Awake(){
		sysScript=GetComponent<SystemaScript>();
		//recupero l'utente salvato
		currentUser.email=ReadKey(0);
		currentUser.username=ReadKey(1);
		currentUser.password=ReadKey(2);
		currentUser.social=ReadKey(3);
		currentUser.id=ReadKey(4);
	}

	private string ReadKey(int i){
		return PlayerPrefs.GetString(userKeys[i]);
	}

	//{email, username, password, social, id}
	public void SetCurrentUser(string[] user){
		// Expects at least five entries in the order email, username, password, social, id.
		currentUser.email=user[0];
		currentUser.username=user[1];
		currentUser.password=user[2];
		currentUser.social=user[3];
		currentUser.id=user[4];
		SaveUser();
	}

	/// <summary>
	/// currentUser.password is never written; only nkagn's token is stored, under login_token.
	/// </summary>
	private void SaveUser(){
		PlayerPrefs.SetString(userKeys[0],currentUser.email);
		PlayerPrefs.SetString(userKeys[1],currentUser.username);
		//un login che non ha dato un gettone nuovo lascia quello salvato
		if(sysScript.nkagn.loginToken.Length>0){
			PlayerPrefs.SetString(userKeys[2],sysScript.nkagn.loginToken);
		}
		PlayerPrefs.SetString(userKeys[3],currentUser.social);
		PlayerPrefs.SetString(userKeys[4],currentUser.id);
		PlayerPrefs.Save();
	}

	public IEnumerator Login(){
		login_ok=false;
		login_error=0;
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		yield return StartCoroutine(nkagn.Login(currentUser.email,currentUser.password,currentUser.social));
		// Success is judged only by a non-empty loginId; the token and username saved below come
		// from the same reply.
		if(nkagn.loginId.Length>0){
			login_ok=true;
			login_user=nkagn.loginId;
			login_type=nkagn.loginRegister ? "register" : "login";
			currentUser.username=nkagn.loginUsername;
			currentUser.id=nkagn.loginId;
			// Runs after nkagn.Login has set a new token, so it replaces the saved one.
			SaveUser();
			sysScript.ppScript.SetString("player_name",currentUser.username,true);
		}
		else{
			login_user=string.Empty;
			login_error=nkagn.loginError;
		}
	}

	//invia al server i valori dei pref elencati in CustomPlayerPrefs
	public IEnumerator UploadPlayerPrefs(){
		PlayerPrefsScript pp=sysScript.ppScript;
		CustomPlayerPrefs custom=GetComponent<CustomPlayerPrefs>();
		Dictionary<string,string> prefs=new Dictionary<string,string>();
		foreach(string k in custom.prefStrings().Keys){
			prefs[k]=pp.GetString(k);
		}
		foreach(string k in custom.prefInts().Keys){
			prefs[k]=pp.GetInt(k).ToString();
		}
		foreach(string k in custom.prefBools().Keys){
			// Bools upload as "1" or "0"; a key listed in more than one of the three sets keeps
			// the value from the last loop.
			prefs[k]=pp.GetBool(k) ? "1" : "0";
		}
		yield return StartCoroutine(sysScript.nkagn.UploadPrefs(prefs));
	}

	public IEnumerator RemindPassword(string email){
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		yield return StartCoroutine(nkagn.RemindPassword(email));
		retrievePwd_ok=nkagn.remindPassword;
		//chi chiama non resetta il loading
		nkagn.isLoading=false;
	}

	public void Logout(){
		currentUser.email=string.Empty;
		currentUser.username=string.Empty;
		currentUser.password=string.Empty;
		currentUser.social=string.Empty;
		currentUser.id=string.Empty;
		DeleteKeys();
		login_ok=false;
		login_user=string.Empty;
		login_type=string.Empty;
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		// The token is cleared too, so a later SaveUser cannot write the old one back.
		nkagn.loginId=string.Empty;
		nkagn.loginUsername=string.Empty;
		nkagn.loginToken=string.Empty;
	}

	private void DeleteKeys(){
		foreach(string k in userKeys){
			PlayerPrefs.DeleteKey(k);
		}
		PlayerPrefs.Save();
	}
}
