using UnityEngine;
using System;
using System.Collections;
/// <summary>
/// Classe che gestione lek logiche di una partita sia quella asincrona che quella multi giocatore
/// </summary>
public class GameControllerLogicaPartita : MonoBehaviour
{
		/// <summary>
		/// riferimento alla partita
		/// </summary>
		[HideInInspector]
		public Partita currentGame;
		/// <summary>
		/// flag di seconda mossa
		/// </summary>
		[HideInInspector]
		public bool secondaMossa; 
		/// <summary>
		/// flag partite vinte
		/// </summary>
		[HideInInspector]
		public bool vittoria;
		/// <summary>
		/// inzio partita
		/// </summary>
		[HideInInspector]
		public bool iniziaPartita;
		/// <summary>
		/// flag di fine turno
		/// </summary>
		[HideInInspector]
		public bool popupFineTurno;
		/// <summary>
		/// id del giocatore
		/// </summary>
		[HideInInspector]
		public string idLogin;
		/// <summary>
		/// Nome dell'avversario
		/// </summary>
		[HideInInspector]
		public string nomeNemico;
		/// <summary>
		/// nomi delle armi
		/// </summary>
		public string[] weaponName=new string[]{"Radar","Bomba","Meteor"};
		/// <summary>
		/// prezzo delle armi
		/// </summary>
		public int[] weaponPrice=new int[]{40,65,100};
		/// <summary>
		/// livello delle armi
		/// </summary>
		public int[] weaponLevel=new int[]{2,3,4};
		/// <summary>
		/// Livello
		/// </summary>
		[HideInInspector]
		public  int level;
		/// <summary>
		/// Soldi
		/// </summary>
		[HideInInspector]
		public  int money;
		/// <summary>
		/// Esperineza
		/// </summary>
		[HideInInspector]
		public  int exp;
		/// <summary>
		/// Vittorie
		/// </summary>
		[HideInInspector]
		public  int win;
		/// <summary>
		/// Sconfitte
		/// </summary>
		[HideInInspector]
		public  int lose;
		/// <summary>
		/// Acqua
		/// </summary>
		[HideInInspector]
		public  int water;
		/// <summary>
		/// Fuoco
		/// </summary>
		[HideInInspector]
		public  int fire;
		/// <summary>
		/// Giochi in attesa di risposta
		/// </summary>
		[HideInInspector]
		public  string game_noFinish="";
		/// <summary>
		/// Arma acuqistate
		/// </summary>
		[HideInInspector]
		public  string weapon;
		/// <summary>
		/// No pubblicità
		/// </summary>
		[HideInInspector]
		public  bool noads;
		/// <summary>
		/// Moltiplicatore di soldi
		/// </summary>
		[HideInInspector]
		public  bool doubleWinning;
		/// <summary>
		/// Coordinate di fuoco, salvate per inviarle al nemico
		/// </summary>
		private string coordinateOfFire=string.Empty;
		/// <summary>
		/// riferimenti interni, usati nel salvataggio dati
		/// </summary>
		private Amico currentAmico;
		private GameController gm;
		private Ray ray;
		private RaycastHit hit;
		private bool primaMossa=true;
		private string[,] myMatrix;
		private string[,] matrixEnemy;
		private GuiIAP iapScript;
		private SystemaScript sysScript;
		#region Funzioni Unity
		void Start ()
		{
				// Must run before AcquisisciValori, which reads through sysScript.
				sysScript=GameObject.Find("zSystem").GetComponent<SystemaScript>();
				// Fresh 10x10 grids; a recovered match replaces them below.
				myMatrix=new string[10,10];
				matrixEnemy=new string[10,10];
				gm=GetComponent<GameController>();
				iapScript=GetComponent<GuiIAP>();
				iapScript.enabled=false;
				AcquisisciValori();
				idLogin=sysScript.loginScript.login_user;
				gm.toccaAme=false;
				gm.spostamento=true;
				//that content is to continue a match
				if(RecuperoInformazioni.recuperoPartita){
						gm.spostamento=false;
						currentGame=RecuperoInformazioni.partitaCorrente;
						nomeNemico=currentGame.nomeNemico;
						myMatrix=currentGame.GetMyMatrix();
						matrixEnemy=currentGame.GetMatrixEnemy();
						//traduzione delle mie matrici myMatrix matrixEnemy in matrixPos e matrixEnemy di gm
						gm.matrixPos=gm.Traduci(myMatrix,false,false);
						gm.matrixEnemy=gm.Traduci(matrixEnemy,false,true);
						//riposizionamneto delle navi
						gm.RiposizionaNavi(gm.matrixPos,false);
						gm.RiposizionaNavi(gm.matrixEnemy,true);
						//visualiazzione dei colpi sulla matrice base
						gm.AzioneInizialeColpi();
						gm.AzioneInizialeColpiNemico();
						//controllo dello status della partita
						if(currentGame.GetStatus()=="sfida"){
								if(idLogin==currentGame.user_from){
										//ho mandato io un messaggio la prima volta
										sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("posenemy")),null,null,gameObject,"back",new GUIContent(sysScript.langScript.Translate("ok")),null);
								}else{
										//è il secondo e quindi dobbiamo riposizionare le navi
										sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("yourturn")+": "+sysScript.langScript.Translate("posattack")),null,null,gameObject,"PosizionaPrima",new GUIContent(sysScript.langScript.Translate("ok")),null);
										secondaMossa=true;
										gm.spostamento=true;
								}
						}
						if(currentGame.GetStatus()=="partita"){
								// user_from sent the last message, so it is the opponent's turn.
								if(idLogin==currentGame.user_from){
										//se ho mandato l'ultima è il turno dell'avversario
										//visulizzo il suo attacco e aspetto
										gm.AzioneInizialeCollider(null);
										sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("waitenemy")),null,null,gameObject,"back",new GUIContent(sysScript.langScript.Translate("ok")),null);
								}else{
										//altrimenti aggiorno il suo attacco e riposiziono le navi dopo il suo attacco
										StartCoroutine(AggiornaMiaMatrice());
								}
						}
						// user_from sent the finishing message, so they won and the other player
						// lost.
						if(currentGame.GetStatus()=="fine"){
								if(idLogin==currentGame.user_from){
										gm.AzioneInizialeCollider(null);
										MasterAudio.FireCustomEvent("VITTORIA");
										sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("win")),null,null,null,string.Empty,new GUIContent(sysScript.langScript.Translate("ok")),null);
										vittoria=true;
								}
								else{
										MasterAudio.FireCustomEvent("SCONFITTA");
										StartCoroutine(AggiornaMiaMatrice(true));
								}
						}
						RecuperoInformazioni.ResetPartita();
						// Stops Update from sending a new challenge for a recovered match.
						// currentAmico is set only in the other branch.
						primaMossa=false;
				}else{
						//se nn ho partita precedente
						currentAmico=RecuperoInformazioni.amicoCorrente;
						RecuperoInformazioni.ResetPartita();
						nomeNemico=currentAmico.GetName();
				}
		}
		void Update ()
		{
				/*content to star a new match*/
				if(iniziaPartita){
					//GESTIONE MULTIPLAYER
						if(primaMossa){
								// Cleared first so the challenge is sent only once.
								primaMossa=false;
								gm.toccaAme=false;
								gm.spostamento=false;
								//traduzione in stringhe della matrici
								gm.matrixPos=gm.Traduci(gm.matrixPos,true,false);
								myMatrix=gm.matrixPos;
								// The enemy grid starts as all "0" because nothing about it is
								// known yet.
								AzzeraMatrice(matrixEnemy);
								StartCoroutine(IniziaPartita(currentAmico.GetId(),CreateMsgForServer()));
						}
						//in caso di mossa extra dovuto all'utilizzo delle armi
						if(secondaMossa){
								gm.toccaAme=true;
								gm.OnOffColliderEnemy(true);
								gm.spostamento=false;
								// Gives exactly one extra turn with the enemy colliders on.
								secondaMossa=false;
						}
				}
		}
		#endregion
		#region Funzioni interne del controller
		/// <summary>
		/// controlla se hai il livello per usare un arma e se hai abbastanza soldi.
		/// </summary>
		/// <returns><c>true</c>Hai il livello e hai i soldi, puoi usare l'arma <c>false</c> altimenti</returns>
		public bool PuoiUsareArma(string name){
				int indice=FindWeaponIndex(name);
				// weaponName, weaponPrice and weaponLevel are parallel arrays, so one index reads
				// all three; an unknown name gives -1 and throws here.
				if(level<weaponLevel[indice]){
						sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("notEnoughLvlWeapon1")+weaponLevel[indice]+sysScript.langScript.Translate("notEnoughLvlWeapon2")),null,null,null,string.Empty,new GUIContent(sysScript.langScript.Translate("ok")),null);	
						// On refusal all weapon flags are cleared, so the shot falls back to a
						// normal attack.
						UsaLaser();
						return false;
				}
				// Having exactly the price is enough; only a negative balance after paying is
				// refused.
				if(money-weaponPrice[indice]<0){
						sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("notEnoughMoneyWeapon")),null,new GUIContent("Si"),gameObject,"store",new GUIContent("No"),null);
						UsaLaser();
						return false;
				}else{
						return true;
				}
		}
		/// <summary>
		/// Paghi l'arma
		/// </summary>
		/// <param name="name">Name.</param>
		public void ArmaUsata(string name){
				int indice=FindWeaponIndex(name);
				money-=weaponPrice[indice];
				sysScript.ppScript.SetInt("money",money,true,false);
		}
		private int FindWeaponIndex(string name){
				for (int i = 0; i < weaponName.Length; i++) {
						if(weaponName[i]==name){
								return i;
						}
				}
				return -1;
		}
		/// <summary>
		/// passa il turno e se è l'ultima mossa visuliazza il popup di fine partita
		/// </summary>
		/// <param name="coordinate">Coordinate strike del attacco effetuato</param>
		/// <param name="fine">flag fine partita</param>
		public void PassaTurno(string coordinate,bool fine=false){
				gm.toccaAme=false;
				popupFineTurno=fine;
				// Must be set before CreateMsgForServer, which appends it to the message.
				coordinateOfFire=coordinate;
				string msg=string.Empty;
				string status="partita";
				if(fine){
						status="fine";
						win++;
						MasterAudio.FireCustomEvent("VITTORIA");
				}
				// Exp and money change here, before the message and the local save are built, so
				// both carry the new totals.
				AggiornaMatricenemy(fine);
				TraduzioniInPassaTurno();
				msg=CreateMsgForServer();
				// Saved on the device before sending; ResetLocale clears it only after the server
				// confirms the update.
				SalvataggioLocale(status,msg);
				
				// The server is always sent the same message as the local copy.
				StartCoroutine(AggiornaPartita(currentGame.GetIdGame(),currentGame.GetIdEnemy(),msg,status));
		}
		/// <summary>
		/// Resituisce il massimo puntegigo per il livello corrente
		/// </summary>
		/// <returns>Punteggio massio per il livello corrente</returns>
		public int MaxPuntiLivello(){
				// Level 1 gives 1000, level 2 gives 1000+1200*1=2200, level 3 gives
				// 1000+1400*2=3800.
				return Mathf.CeilToInt(1000f+(1000f+200f*(level-1))*(level-1));
		}
		/// <summary>
		/// Disattiva le armi
		/// </summary>
		void UsaLaser(){
				gm.abbomba=false;
				gm.radar=false;
				gm.meteor=false;
		}
		/// <summary>
		/// Acquisisce i valori dal player prefs
		/// </summary>
		public void AcquisisciValori(){
				level=sysScript.ppScript.GetInt("level",false);
				money=sysScript.ppScript.GetInt("money",false);
				exp=sysScript.ppScript.GetInt("exp",false);
				win=sysScript.ppScript.GetInt("win",false);
				lose=sysScript.ppScript.GetInt("lose",false);
				water=sysScript.ppScript.GetInt("water",false);
				fire=sysScript.ppScript.GetInt("fire",false);
				game_noFinish=sysScript.ppScript.GetString("game_noFinish",false);
				weapon=sysScript.ppScript.GetString("weapon",false);
				noads=sysScript.ppScript.GetBool("noads",false);
				doubleWinning=sysScript.ppScript.GetBool("doubleWinning",false);
		}
		/// <summary>
		/// effettua traduzioni di sicurezza
		/// </summary>
		private void TraduzioniInPassaTurno(){
				myMatrix=gm.Traduci(myMatrix,true,false);
				matrixEnemy=gm.Traduci(matrixEnemy,true,false);
		}
		/// <summary>
		/// azzare matrici di posizione
		/// </summary>
		/// <param name="matrice">Matrice.</param>
		private void AzzeraMatrice(string[,] matrice){
				// Assumes a 10x10 matrix.
				for (int i = 0; i < 10; i++) {
						for (int j = 0; j < 10; j++) {
								matrice[i,j]="0";
						}
				}
		}
		/// <summary>
		/// Creas il messaggio da inviare al server e lo ritorna
		/// </summary>
		/// <returns>messaggio per il server</returns>
		private string CreateMsgForServer(){
				// Message layout: 100 cells of myMatrix, '-', 100 cells of matrixEnemy, '-', then
				// coordinateOfFire. The receiver splits on '-' and takes the last part, so no cell
				// may contain '-'.
				string msg=string.Empty;
				for (int i = 0; i < 10; i++) {
						for (int j = 0; j < 10; j++) {
								msg+=myMatrix[i,j];
						}
				}
				msg+='-';
				for (int i = 0; i < 10; i++) {
						for (int j = 0; j < 10; j++) {
								msg+=matrixEnemy[i,j];
						}
				}
				msg+="-"+coordinateOfFire;
				return msg;
		}
		/// <summary>
		/// Aggirona la matrice delle posizioni nemiche per salvare i colpi fatti
		/// </summary>
		/// <param name="fine">Se è l'ultimo colpo</param>
		private void AggiornaMatricenemy(bool fine=false){
				// Entries are two-digit "rowcol" codes or "null"; the last entry is the attack
				// type, which is why the loop stops at Length-1.
				string[] array=coordinateOfFire.Split(',');
				for (int i = 0; i < array.Length-1; i++) {
						if(array[i]!="null"){
								// Only the first two characters are read, so rows and columns must
								// be single digits 0-9.
								AggiungiEsperienza(int.Parse(array[i][0].ToString()),int.Parse(array[i][1].ToString()));
						}
				}
				// Closing shot: +100 exp and +10 money, or +20 with doubleWinning.
				if(fine){
						exp+=100;
						if(doubleWinning){
								money+=20;
						}else{
								money+=10;
						}
				}
		}
		/// <summary>
		/// Aggiunge esperienza
		/// </summary>
		/// <param name="riga">Riga.</param>
		/// <param name="colonna">Colonna.</param>
		private void AggiungiEsperienza(int riga, int colonna){
				// An uppercase cell other than "0" or "1" counts as a hit: +20 exp, one fire, +1
				// money (+2 with doubleWinning). Anything else is a miss: +10 exp, one water.
				if(matrixEnemy[riga,colonna]==matrixEnemy[riga,colonna].ToUpper() && matrixEnemy[riga,colonna] != "1" && matrixEnemy[riga,colonna] != "0"){
						exp+=20;
						fire++;
						if(doubleWinning){
								money+=2;
						}else{
								money++;
						}
				}else{
						exp+=10;
						water++;
				}
		}
		private void ConnessionePersa(){
		}
		/// <summary>
		/// Salvataggio della partita per evitare di perderla se il server non risponde
		/// </summary>
		/// <param name="titolo">Titolo da mettere nel messaggio inviato al server</param>
		/// <param name="msg">Messaggio.</param>
		private void SalvataggioLocale(string titolo,string msg){
				//salvataggio su device
				sysScript.ppScript.SetString("idGame",currentGame.GetIdGame(),false,true);
				sysScript.ppScript.SetString("mioId",idLogin,false,true);
				sysScript.ppScript.SetString("idPlayerEnemy",currentGame.GetIdEnemy(),false,true);
				sysScript.ppScript.SetString("msgServer",msg,false,true);
				sysScript.ppScript.SetString("titleGame",titolo,false,true);
				sysScript.ppScript.SetInt("exp",exp,false,true);
				sysScript.ppScript.SetInt("fire",fire,false,true);
				sysScript.ppScript.SetInt("water",water,false,true);
				// win changes only on a won match, so it is stored only for "fine".
				if(titolo=="fine"){
						sysScript.ppScript.SetInt("win",win,false,true);
				}
				sysScript.ppScript.SetInt("money",money,true,true);
		}
		/// <summary>
		/// Reset della partita salvata in locale
		/// </summary>
		private void ResetLocale(){
				sysScript.ppScript.SetString("idGame",string.Empty,false,true);
				sysScript.ppScript.SetString("mioId",string.Empty,false,true);
				sysScript.ppScript.SetString("idPlayerEnemy",string.Empty,false,true);
				sysScript.ppScript.SetString("msgServer",string.Empty,false,true);
				sysScript.ppScript.SetString("titleGame",string.Empty,true,true);
		}
		/// <summary>
		/// Callback popup Button
		/// </summary>
		/// <param name="name">Name.</param>
		private void PopupCallback(string name){
				switch(name){
				case "store":
						// The store covers 80% of the screen and is centred. A 1000-pixel-wide
						// screen gives width 800 and x 100.
						float width=Screen.width*0.8F;
						float height=Screen.height*0.8F;
						float x = (Screen.width - width)*0.5F;
						float y = (Screen.height - height)*0.5F;
						iapScript.OpenIAP(new Rect(x,y,width,height), true);
						break;
				case "back":
						sysScript.sysGui.LoadScene("Start");
						break;
				// No action here; the popup only closes.
				case "PosizionaPrima":
						break;
				default:
						//do nothing
						break;
				}
		}
		#endregion
    /// <summary>
    /// Enumator per aggiornare la matrice del mio nemico
    /// </summary>
    /// <param name="fine">flag fine partita</param>
		#region  IEnumerator
		IEnumerator AggiornaMiaMatrice(bool fine=false){
				string[] tmp;
				string[] colpi;
				string tipoDiAttacco;
				tmp=currentGame.GetMsgForServer().Split('-');
				colpi=tmp[tmp.Length-1].Split(',');
				tipoDiAttacco=colpi[colpi.Length-1];
				//faccio l' animazione evidenziando i blocchi colpiti dal mio nemico
				gm.AzioneInizialeCollider(colpi);
				// Leaves time for the highlight before the hits play.
				yield return new WaitForSeconds(1.5F);
				//sono nel caso di attacco normale
				if(tipoDiAttacco=="n" || tipoDiAttacco==string.Empty)
				{
						for (int i = 0; i < colpi.Length-1; i++) {
								gm.RiceviAttacco(int.Parse(colpi[i][0].ToString()),int.Parse(colpi[i][1].ToString()),"n");
								yield return new WaitForSeconds(1.5F);
						}
				}
				//sono nel caso di attacco con meteoriti
				if(tipoDiAttacco=="m"){
						yield return StartCoroutine(RiceviAttaccoMeteorite(colpi));
				}
				//sono nel caso di attacco con bomba
				if(tipoDiAttacco=="b"){
						yield return StartCoroutine(RiceviAttaccoBomba(colpi));
				}
				//callback se la partita è ancoran in corso
				if(!fine){
						sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("attackenemy")+"\n"+sysScript.langScript.Translate("yourturn")),null,null,null,string.Empty,new GUIContent(sysScript.langScript.Translate("ok")),null);
						gm.toccaAme=true;
						//setto su true i colliders del mio nemico per effettuare i colpi
						gm.OnOffColliderEnemy(true);
				}
				else{
						//partita terminata
						yield return new WaitForSeconds(1.0F);
						sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("lose")),null,null,null,string.Empty,new GUIContent(sysScript.langScript.Translate("ok")),null);
				}
				//finalmente disabilito tutti i colliders delle navi e cannoni
				Collider[] col=gm.colliderTuoi.gameObject.GetComponentsInChildren<Collider>();
				foreach (Collider c in col) {
						c.enabled=false;				
				}
		}
		IEnumerator RiceviAttaccoBomba(string[] colpi){
				int j=0;
				// Walks the shots from the end, with the attack type at Length-1 left out.
				for (int i = colpi.Length-2; i >= 0; i--) {
						if(j==0){
								#region Attacco con Bomba, prima va colpito il centro senza bomba e go...oltre evidenzia bomba
								// On the first pass i jumps to the centre of the nine bomb cells
								// (Length-10..Length-2). If that cell is "null", the one before it
								// is used.
								i=colpi.Length-6;
								if(colpi[i]=="null"){
										i--;
								}
								gm.RiceviAttacco(int.Parse(colpi[i][0].ToString()),int.Parse(colpi[i][1].ToString()),"b");
								// After this block, i-- continues at Length-11, so any earlier
								// shots play as normal hits. Example: with Length 11, the bomb
								// cells are 1..9, the centre is 5 and cell 0 is a normal shot.
								i=colpi.Length-1-9;
								for (int x = colpi.Length-2; x >= (colpi.Length-1-9); x--) {
										// "null" marks a bomb cell that is not on the board.
										if(colpi[x]!="null"){
												gm.AggiornaMatricePos(int.Parse(colpi[x][0].ToString()),int.Parse(colpi[x][1].ToString()));
										}
								}
								#endregion
						}else{
								gm.RiceviAttacco(int.Parse(colpi[i][0].ToString()),int.Parse(colpi[i][1].ToString()),"n");
						}
						yield return new WaitForSeconds(1);
						j++;
				}
		}
		IEnumerator RiceviAttaccoMeteorite(string[] colpi){
				int j=0;
				for (int i = colpi.Length-2; i >= 0; i--) {
						// The last four coordinates are the meteor strike; earlier ones play as
						// normal shots.
						if(j<4){
								gm.RiceviAttacco(int.Parse(colpi[i][0].ToString()),int.Parse(colpi[i][1].ToString()),"m");
								yield return new WaitForSeconds(1.5F);
								gm.AggiornaMatricePos(int.Parse(colpi[i][0].ToString()),int.Parse(colpi[i][1].ToString()));
						}else{
								gm.RiceviAttacco(int.Parse(colpi[i][0].ToString()),int.Parse(colpi[i][1].ToString()),"n");
								gm.AggiornaMatricePos(int.Parse(colpi[i][0].ToString()),int.Parse(colpi[i][1].ToString()));
								yield return new WaitForSeconds(1F);
						}
						j++;
				}
				yield return new WaitForSeconds(1.8f);
		}
		IEnumerator IniziaPartita(string idFriend,string msg){
				yield return StartCoroutine(sysScript.nkagn.CheckConnection());
				if(sysScript.nkagn.isConnected){
						yield return StartCoroutine(sysScript.nkagn.CreateMessage(idFriend,msg,"sfida","1"));
						// -1 means the challenge was not created.
						if(sysScript.nkagn.createID==-1){
								sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("error")),null,null,null,string.Empty,new GUIContent(sysScript.langScript.Translate("ok")),null);
						}
				}else{
						sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("noconnection")),null,null,null,string.Empty,new GUIContent(sysScript.langScript.Translate("ok")),null);
						ConnessionePersa();
				}
				// Cleared on every path, including no connection.
				sysScript.nkagn.isLoading=false;
				if(sysScript.nkagn.isConnected && sysScript.nkagn.createID!=-1)
						sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("posenemy")),null,null,gameObject,"back",new GUIContent(sysScript.langScript.Translate("ok")),null);
		}
        /// <summary>
        /// Aggiorna la partita
        /// </summary>
        /// <param name="idGame">Identificativo partita</param>
        /// <param name="idPlayerEnemy">Identificativo nemico</param>
        /// <param name="msg">Messaggio con info partita</param>
        /// <param name="title">Tipo partita(fine,partita,sfida,etc...)</param>
		IEnumerator AggiornaPartita(string idGame,string idPlayerEnemy,string msg,string title){
				yield return StartCoroutine(sysScript.nkagn.CheckConnection());
				if(sysScript.nkagn.isConnected){
						yield return StartCoroutine(sysScript.nkagn.UpdateMessage(idGame,idPlayerEnemy,idLogin,msg,title,"1"));
						// -1 means the update failed; the local copy is then kept.
						if(sysScript.nkagn.updateID!=-1){
								ResetLocale();
						}
				} else{
						ConnessionePersa();
				}
				sysScript.nkagn.isLoading=false;
				// Shown whether or not the update succeeded.
				gm.msgFineTurno.enabled=true;
		}
		#endregion
}
