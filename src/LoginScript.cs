using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//login al server KAGN (tramite nkagn); l'utente resta nel PlayerPrefs per il login automatico
public class LoginScript : MonoBehaviour {

	public class User {
		public string email = string.Empty;
		public string username = string.Empty;
		public string password = string.Empty;
		public string social = string.Empty;
		public string id = string.Empty;
	}

	//chiavi del PlayerPrefs con i dati dell'utente
	private static readonly string[] userKeys = {"login_email","login_username","login_password","login_social","login_id"};

	public User currentUser = new User();
	public string login_user = string.Empty;
	public bool login_ok;
	public string login_type = string.Empty;
	public int login_error;
	public bool retrievePwd_ok;

	private SystemaScript sysScript;

	void Awake(){
		//recupero l'utente salvato
		currentUser.email=ReadKey(0);
		currentUser.username=ReadKey(1);
		currentUser.password=ReadKey(2);
		currentUser.social=ReadKey(3);
		currentUser.id=ReadKey(4);
	}

	private string ReadKey(int i){
		string v=PlayerPrefs.GetString(userKeys[i]);
		return v ?? string.Empty;
	}

	private SystemaScript Sys(){
		if(sysScript==null){
			sysScript=GetComponent<SystemaScript>();
		}
		return sysScript;
	}

	//{email, username, password, social, id}
	public void SetCurrentUser(string[] user){
		currentUser.email=user.Length>0 && user[0]!=null ? user[0] : string.Empty;
		currentUser.username=user.Length>1 && user[1]!=null ? user[1] : string.Empty;
		currentUser.password=user.Length>2 && user[2]!=null ? user[2] : string.Empty;
		currentUser.social=user.Length>3 && user[3]!=null ? user[3] : string.Empty;
		currentUser.id=user.Length>4 && user[4]!=null ? user[4] : string.Empty;
		SaveUser();
	}

	private void SaveUser(){
		PlayerPrefs.SetString(userKeys[0],currentUser.email);
		PlayerPrefs.SetString(userKeys[1],currentUser.username);
		PlayerPrefs.SetString(userKeys[2],currentUser.password);
		PlayerPrefs.SetString(userKeys[3],currentUser.social);
		PlayerPrefs.SetString(userKeys[4],currentUser.id);
		PlayerPrefs.Save();
	}

	public IEnumerator Login(){
		login_ok=false;
		login_error=0;
		NetworkGalvalixBased nkagn=Sys().nkagn;
		yield return StartCoroutine(nkagn.Login(currentUser.email,currentUser.password,currentUser.social));
		if(nkagn.loginId.Length>0){
			login_ok=true;
			login_user=nkagn.loginId;
			login_type=nkagn.loginRegister ? "register" : "login";
			currentUser.username=nkagn.loginUsername;
			currentUser.id=nkagn.loginId;
			SaveUser();
			Sys().ppScript.SetString("player_name",currentUser.username,true);
		}
		else{
			login_user=string.Empty;
			login_error=nkagn.loginError;
			//password sbagliata: non la tengo per il login automatico
			if(login_error==2){
				DeleteKeys();
			}
		}
	}

	//invia al server i valori dei pref elencati in CustomPlayerPrefs
	public IEnumerator UploadPlayerPrefs(){
		PlayerPrefsScript pp=Sys().ppScript;
		CustomPlayerPrefs custom=GetComponent<CustomPlayerPrefs>();
		Dictionary<string,string> prefs=new Dictionary<string,string>();
		if(custom!=null){
			foreach(string k in custom.prefStrings().Keys){
				prefs[k]=pp.GetString(k);
			}
			foreach(string k in custom.prefInts().Keys){
				prefs[k]=pp.GetInt(k).ToString();
			}
			foreach(string k in custom.prefBools().Keys){
				prefs[k]=pp.GetBool(k) ? "1" : "0";
			}
		}
		yield return StartCoroutine(Sys().nkagn.UploadPrefs(prefs));
	}

	public IEnumerator RemindPassword(string email){
		NetworkGalvalixBased nkagn=Sys().nkagn;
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
		NetworkGalvalixBased nkagn=Sys().nkagn;
		nkagn.loginId=string.Empty;
		nkagn.loginUsername=string.Empty;
	}

	private void DeleteKeys(){
		foreach(string k in userKeys){
			PlayerPrefs.DeleteKey(k);
		}
		PlayerPrefs.Save();
	}
}
