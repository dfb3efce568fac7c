using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//client del server KAGN: ogni chiamata e' una coroutine, la risposta resta nel campo con il suo nome
public class NetworkGalvalixBased : MonoBehaviour {

	public bool isLoading, isConnected;
	//id dell'account loggato (mittente dei messaggi), vuoto se nessuno
	public string loginId = string.Empty;
	public string loginUsername = string.Empty;
	//gettone del server per il login automatico (al posto della password)
	public string loginToken = string.Empty;
	public bool loginRegister;
	public int loginError;
	public bool remindPassword;
	public bool uploadPrefs;
	public bool changeName;
	public int createID = -1, updateID = -1;
	public bool deleteMessage;
	//partite: id, from, to, title, message, type, id avversario, nome avversario
	public string[,] messages = new string[0,8];
	//amici e ricerca: id, name, social
	public string[,] friendsSuggest = new string[0,3];
	public string[,] friendsList = new string[0,3];
	public bool addFriend, deleteFriend;
	//giocatore casuale: id, name, social (vuoto se nessuno)
	public string[] randomPlayer = new string[0];

	//ogni chiamata comincia cosi': attendo un frame e guardo se il server e' raggiungibile
	public IEnumerator CheckConnection(){
		isLoading=true;
		yield return null;
		isConnected=!KagnServer.Offline;
	}

	public IEnumerator Login(string email, string password, string social){
		loginId=string.Empty;
		loginUsername=string.Empty;
		loginToken=string.Empty;
		loginRegister=false;
		loginError=0;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			string user;
			bool reg;
			int err;
			string token;
			string id=KagnServer.Login(email,password,social,out user,out reg,out err,out token);
			if(id!=null){
				loginId=id;
				loginToken=token;
				loginUsername=user;
				loginRegister=reg;
			}
			loginError=err;
		}
	}

	public IEnumerator RemindPassword(string email){
		remindPassword=false;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			remindPassword=KagnServer.RemindPassword(email);
		}
	}

	public IEnumerator UploadPrefs(Dictionary<string,string> prefs){
		uploadPrefs=false;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			uploadPrefs=KagnServer.StorePrefs(loginId,prefs);
		}
	}

	public IEnumerator ChangeName(string name){
		changeName=false;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			changeName=KagnServer.ChangeName(loginId,name);
		}
	}

	public IEnumerator CreateMessage(string idFriend, string msg, string title, string type){
		createID=-1;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			createID=KagnServer.CreateGame(loginId,idFriend,msg,title,type);
		}
	}

	public IEnumerator UpdateMessage(string idGame, string idPlayerEnemy, string idLogin, string msg, string title, string type){
		updateID=-1;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			updateID=KagnServer.UpdateGame(idGame,idLogin,idPlayerEnemy,msg,title,type);
		}
	}

	public IEnumerator Messages(){
		messages=new string[0,8];
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			messages=KagnServer.Games(loginId);
		}
	}

	public IEnumerator DeleteMessage(string idGame){
		deleteMessage=false;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			deleteMessage=KagnServer.DeleteGame(loginId,idGame);
		}
	}

	//ricerca per parte del nome; nessuno resetta isLoading dopo questa chiamata, lo faccio io
	public IEnumerator FriendsSuggest(string text){
		friendsSuggest=new string[0,3];
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			friendsSuggest=KagnServer.Search(loginId,text);
		}
		isLoading=false;
	}

	public IEnumerator FriendsList(){
		friendsList=new string[0,3];
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			friendsList=KagnServer.Friends(loginId);
		}
	}

	public IEnumerator AddFriend(string idFriend){
		addFriend=false;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			addFriend=KagnServer.AddFriend(loginId,idFriend);
		}
	}

	public IEnumerator DeleteFriend(string idFriend){
		deleteFriend=false;
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			deleteFriend=KagnServer.DeleteFriend(loginId,idFriend);
		}
	}

	public IEnumerator RandomPlayer(){
		randomPlayer=new string[0];
		yield return StartCoroutine(CheckConnection());
		if(isConnected){
			string[] r=KagnServer.RandomUser(loginId);
			if(r!=null){
				randomPlayer=r;
			}
		}
	}
}
