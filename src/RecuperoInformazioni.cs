/*
 * Holds the menu data fetched from the server and hands the chosen match to the Game scene. Each
 * server action runs as a coroutine: it waits for a NetworkGalvalixBased request, checks that
 * request's result flag or array, updates the game lists, the friend list or the login data, and
 * then clears isLoading. DopoLogin first resends a turn left in the preferences and then fetches
 * games and friends. The static fields carry the choice across the scene load and are reset before
 * each new choice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//dati del menu (partite e amici dal server) e passaggio alla scena di gioco
public class RecuperoInformazioni : MonoBehaviour {

	//partita da riprendere nella scena Game
	public static bool recuperoPartita;
	public static Partita partitaCorrente;
	public static Amico amicoCorrente;

	//il menu tiene i riferimenti: si riempiono sul posto, mai sostituite
	public List<Partita> myGameFrom = new List<Partita>();
	public List<Partita> myGameTo = new List<Partita>();
	public List<Partita> myGameEnded = new List<Partita>();
	public List<Amico> myFriendList = new List<Amico>();

	private SystemaScript sysScript;

	void Awake(){
		// Every method reaches the network, preferences, login and GUI through the SystemaScript
		// on the object named "zSystem", so that object must be active in the scene when Awake
		// runs.
		sysScript=GameObject.Find("zSystem").GetComponent<SystemaScript>();
	}

	public static void ResetPartita(){
		recuperoPartita=false;
		partitaCorrente=null;
		amicoCorrente=null;
	}

	//dopo il login: invio il turno rimasto in locale, poi recupero partite e amici
	public IEnumerator DopoLogin(){
		PlayerPrefsScript pp=sysScript.ppScript;
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		string idGame=pp.GetString("idGame");
		// A non-empty idGame marks a turn stored locally. Its keys are cleared only after a
		// connected reply, so a failed send is retried at the next login. Only the last clear
		// saves, which writes all five at once.
		if(idGame.Length>0){
			yield return StartCoroutine(nkagn.UpdateMessage(idGame,pp.GetString("idPlayerEnemy"),pp.GetString("mioId"),pp.GetString("msgServer"),pp.GetString("titleGame"),"1"));
			if(nkagn.isConnected){
				pp.SetString("idGame",string.Empty);
				pp.SetString("mioId",string.Empty);
				pp.SetString("idPlayerEnemy",string.Empty);
				pp.SetString("msgServer",string.Empty);
				pp.SetString("titleGame",string.Empty,true);
			}
		}
		yield return StartCoroutine(RecuperaPartite(true));
	}

	public IEnumerator RecuperaPartite(bool amici){
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		string me=sysScript.loginScript.login_user;
		yield return StartCoroutine(nkagn.Messages());
		// The lists are emptied only after a connected reply, so a failed fetch leaves the
		// previous lists in place.
		if(nkagn.isConnected){
			myGameFrom.Clear();
			myGameTo.Clear();
			myGameEnded.Clear();
			string[,] m=nkagn.messages;
			for(int i=0;i<m.GetLength(0);i++){
				//id, from, to, title, message, type, id avversario, nome avversario
				string from=m[i,1];
				string to=m[i,2];
				string msg=m[i,4];
				Partita p=new Partita(m[i,7],m[i,0],m[i,6],m[i,3],msg,from,to,from==me);
				if(p.Errore()){
					continue;
				}
				// A row titled "fine" always counts as an ended game, whatever its direction.
				// Otherwise a row addressed to the current user goes to myGameTo and any other row
				// goes to myGameFrom.
				if(m[i,3]=="fine"){
					myGameEnded.Add(p);
				}
				else if(to==me){
					myGameTo.Add(p);
				}
				else{
					myGameFrom.Add(p);
				}
			}
		}
		if(amici){
			yield return StartCoroutine(nkagn.FriendsList());
			if(nkagn.isConnected){
				myFriendList.Clear();
				string[,] f=nkagn.friendsList;
				for(int i=0;i<f.GetLength(0);i++){
					myFriendList.Add(new Amico(f[i,0],f[i,1]));
				}
			}
		}
		nkagn.isLoading=false;
	}

	public void CambiaNome(string name){
		StartCoroutine(CambiaNomeServer(name));
	}

	IEnumerator CambiaNomeServer(string name){
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		yield return StartCoroutine(nkagn.ChangeName(name));
		if(nkagn.changeName){
			LoginScript ls=sysScript.loginScript;
			ls.SetCurrentUser(new string[]{ls.currentUser.email,name,ls.currentUser.password,ls.currentUser.social,ls.currentUser.id});
			//scelto il nome, l'utente registrato e' ormai un login
			ls.login_type="login";
			sysScript.ppScript.SetString("player_name",name,true);
		}
		nkagn.isLoading=false;
	}

	public void AggiuntaAmico(string id, string name){
		StartCoroutine(AggiuntaAmicoServer(id,name));
	}

	IEnumerator AggiuntaAmicoServer(string id, string name){
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		yield return StartCoroutine(nkagn.AddFriend(id));
		if(nkagn.addFriend){
			AggiungiInLista(id,name);
		}
		nkagn.isLoading=false;
	}

	/// <summary>
	/// Ignores an id already in the list, so adding the same friend twice keeps one entry.
	/// </summary>
	private void AggiungiInLista(string id, string name){
		foreach(Amico a in myFriendList){
			if(a.GetId()==id){
				return;
			}
		}
		myFriendList.Add(new Amico(id,name));
	}

	//un giocatore a caso diventa amico
	public void AvversarioCasuale(){
		StartCoroutine(AvversarioCasualeServer());
	}

	IEnumerator AvversarioCasualeServer(){
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		yield return StartCoroutine(nkagn.RandomPlayer());
		// Needs both an id and a name; with fewer entries nothing is added, though isLoading is
		// still cleared.
		if(nkagn.randomPlayer.Length>=2){
			string id=nkagn.randomPlayer[0];
			string name=nkagn.randomPlayer[1];
			yield return StartCoroutine(nkagn.AddFriend(id));
			if(nkagn.addFriend){
				AggiungiInLista(id,name);
			}
		}
		nkagn.isLoading=false;
	}

	public void EliminaGame(string id){
		StartCoroutine(EliminaGameServer(id));
	}

	IEnumerator EliminaGameServer(string id){
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		yield return StartCoroutine(nkagn.DeleteMessage(id));
		if(nkagn.deleteMessage){
			// The id is removed from all three lists because the game may sit in any of them.
			myGameFrom.RemoveAll(p => p.GetIdGame()==id);
			myGameTo.RemoveAll(p => p.GetIdGame()==id);
			myGameEnded.RemoveAll(p => p.GetIdGame()==id);
		}
		nkagn.isLoading=false;
	}

	public void EliminaAmico(string id){
		StartCoroutine(EliminaAmicoServer(id));
	}

	IEnumerator EliminaAmicoServer(string id){
		NetworkGalvalixBased nkagn=sysScript.nkagn;
		yield return StartCoroutine(nkagn.DeleteFriend(id));
		if(nkagn.deleteFriend){
			myFriendList.RemoveAll(a => a.GetId()==id);
		}
		nkagn.isLoading=false;
	}

	//nuova partita contro un amico
	public void NuovaPartita(Amico a){
		// Clearing first keeps a match or friend from an earlier choice from reaching the Game
		// scene.
		ResetPartita();
		amicoCorrente=a;
		sysScript.sysGui.LoadScene("Game");
	}

	//riprendo una partita multiplayer
	public void EntraInPartita(Partita p){
		ResetPartita();
		partitaCorrente=p;
		recuperoPartita=true;
		sysScript.sysGui.LoadScene("Game");
	}

	//allenamento contro la CPU, ripreso se non e' nuovo
	public void PartitaSingle(){
		ResetPartita();
		PlayerPrefsScript pp=sysScript.ppScript;
		// When the "new" preference reads false, the saved msgSingle is reloaded as a match
		// against "CPU" and marked for resume. Otherwise the Game scene starts with nothing to
		// resume.
		if(!pp.GetBool("new")){
			partitaCorrente=new Partita("CPU","","","",pp.GetString("msgSingle"),"","",true);
			recuperoPartita=true;
		}
		sysScript.sysGui.LoadScene("Game");
	}
}
