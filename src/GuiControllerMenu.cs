using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class GuiControllerMenu : MonoBehaviour {
	
	//VARIABILI GLOBALI
	public GUISkin space;
	public Texture logo;
	public Texture telbeTor;
	public Texture fondoBtn;
	public Texture yourTurn,notYourTurn,win,lose,nextArrow,creditsIcon,restoreIcon,musicIconOn,musicIconOff;
	private string email;
	private string pass;
	private string username;
	private bool musicImp;
	public bool login,register,retrievePass;
	
	private GameObject gameControl;
	private RecuperoInformazioni recuperoInfo;
	private List<Partita> myGameFrom;
	private List<Partita> myGameTo;
	private List<Partita> myGameEnded;
	private List<Amico> myFriendList;
	
	
	private int schermata;
	//0=DashBoard, 1=Store , 2=Refresh,  3=Stats,  4=Setting,  5=Battlesetting
	//6=Credits
	
	private string[] statistiche=new string[7];
	private int[] statsGiocatore=new int[7];
	
	private ArrayList creds;
	private float percWidth,percHeight;
	public Vector2 scrollPosition=Vector2.zero;
	//valori massimi consentiti lo scrollingv (è differente per ogni schermata)
	private int lungScroll;
	private string testoRicerca=string.Empty;
	private string testoCercato=string.Empty;
	private bool once;
	
	private bool firstLoad;
	private float[]ang;
	
	private string pendingGameId,pendingFriendId;
	
	private GuiIAP iapScript;
	
	private string msgError;
	private float msgErrorTimer;
	
	private SystemaScript sysScript;
	
	//variabili per scrollare e ricaricare automaticamente
	private float scrollTextH;
	private bool refreshingScroll;
	private bool releaseToRefresh;
	
	
	void Awake(){
		sysScript=GameObject.Find("zSystem").GetComponent<SystemaScript>();
		gameControl=GameObject.Find("zGameController");
		recuperoInfo=gameControl.GetComponent<RecuperoInformazioni>();
		iapScript=GetComponent<GuiIAP>();
		iapScript.enabled=false;
		
		percWidth=Screen.width*0.01f;
		percHeight=Screen.height*0.01f;
		
		//mi recupero i crediti
		creds=Credits();
		
		//inizializzo le varie stelle al caricamento
		ang=new float[5];
		// The int overload of Random.Range gives whole degrees from 0 to 359.
		for(int i=0;i<ang.Length;i++){
			ang[i]=UnityEngine.Random.Range(0,360);
		}
	}
	
	void Start(){
		
		// The default is false, so on first run the music starts muted.
		musicImp=sysScript.ppScript.GetBool("music",false);
		if(!musicImp){
			MasterAudio.MasterVolumeLevel=0;
			MasterAudio.PlaylistMasterVolume=0;
		}
		
		//VARIABILI PER I TESTI STATICI
		email=sysScript.langScript.Translate("email");
		pass=sysScript.langScript.Translate("password");
		username=sysScript.langScript.Translate("username");
		
		//VARIABILI CHE CONTENGONO TITOLO RIGHE DATI DEL PLAYER
		statistiche[0]="money";
		statistiche[1]="lvl";
		statistiche[2]="exp";
		statistiche[3]="won";
		statistiche[4]="lost";
		statistiche[5]="miss";
		statistiche[6]="hit";
		
		//VARIABILI DEL GAMECONTROLLER
		myGameFrom=recuperoInfo.myGameFrom;
		myGameTo=recuperoInfo.myGameTo;
		myGameEnded=recuperoInfo.myGameEnded;
		myFriendList=recuperoInfo.myFriendList;
		
		///LOGIN IN ESSERE'
		//metto login true di default
		login=true;
		firstLoad=true;
		
		// A stored email triggers an automatic login. Without one, only the connection is checked,
		// and the login panel stays up.
		if(sysScript.loginScript.currentUser.email.Length>0){
			login=false;
			//facciamo il login con i dati presi dal playerprefs
			StartCoroutine(LoginConnect(sysScript.loginScript.currentUser.email,sysScript.loginScript.currentUser.password,sysScript.loginScript.currentUser.social));
			
		}
		
		else{
			StartCoroutine(FirstCheck());
		}
		///LOGIN FINITO
	}
	
	
	void Update () {
		
		// This is recomputed every frame from the screen height: 1080 px gives 10.8 × 16 = 172.8
		// px for the pull-to-refresh strip.
		scrollTextH=16f*percHeight;
		
		//handler del testo per ESCAPE
		if(Input.GetKeyDown(KeyCode.Escape) && !sysScript.nkagn.isLoading && !sysScript.sysGui.popup){
			//sound feedback
			MasterAudio.FireCustomEvent("ClickMenu");
			sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("areyousurequit")),null,new GUIContent(sysScript.langScript.Translate("yes")),gameObject,"quit",new GUIContent(sysScript.langScript.Translate("no")));
			
		}
		
		//velocizzo lo scrolling
		if(Input.touchCount>0 && !sysScript.nkagn.isLoading && !refreshingScroll){
			Touch t=Input.touches[0];
			if(t.phase==TouchPhase.Moved){
				// A touch drag moves the view three times as far as the finger.
				scrollPosition.y+=t.deltaPosition.y*3f;
			}
		}
		
		
		//controllo se fare lo scroll automaticamente o il ricaricamento della pagina
		if(!firstLoad && !login){
			// The refresh starts only when the dashboard is at y 0 and no wheel or touch input is
			// active, so it fires on release, not while pulling. refreshingScroll stops a second
			// coroutine from starting until the first ends.
			if(schermata==0 && scrollPosition.y==0 && !refreshingScroll){
				//se sono arrivato fino in fondo e sono nella prima schermata
				releaseToRefresh=true;
				if(Input.GetAxis("Mouse ScrollWheel")==0f && Input.touchCount==0){
					//e aggiorno le partite
					refreshingScroll=true;
					StartCoroutine(ScrollToRefresh());
					releaseToRefresh=false;
				}
			}
			else if(schermata==0 && scrollPosition.y<scrollTextH && Input.GetAxis("Mouse ScrollWheel")==0f && Input.touchCount==0){
				//allora voglio salire fino alla spazio tra i bottoni
				scrollPosition.y=Mathf.MoveTowards(scrollPosition.y,scrollTextH,3f);
				releaseToRefresh=false;
			}
		}
		
		
	}
	
	//AGGIORNAMENTO SCROLLING
	IEnumerator ScrollToRefresh(){
		// refreshingScroll clears only after the game list has finished loading.
		yield return StartCoroutine(recuperoInfo.RecuperaPartite(false));
		refreshingScroll=false;
	}
	
	
	//PRIMA ROUTINE DI CONNESSIONE
	IEnumerator FirstCheck(){
		
		yield return StartCoroutine(sysScript.nkagn.CheckConnection());
		// This clears the loading flag and ends the first-load state even when the connection
		// check fails.
		sysScript.nkagn.isLoading=false;
		firstLoad=false;
		
	}
	
	//LOGIN
	public void FacebookFailure(string reason){
		// The reason is not shown. A generic error is set and shown for 3 seconds.
		msgError=sysScript.langScript.Translate("error");
		msgErrorTimer=0;
	}
	
	public void FacebookLoginSuccess(string[]result){
		sysScript.loginScript.SetCurrentUser(result);
		//login
		StartCoroutine(LoginConnect(sysScript.loginScript.currentUser.email, sysScript.loginScript.currentUser.password, sysScript.loginScript.currentUser.social));
	}
	//ROUTINE PER FARE IL LOGIN AL SISTEMA
	//***************************
	IEnumerator LoginConnect(string em,string pa, string social="inApp"){
		
		// The array holds the email, an empty slot, the password, the social type and "0", in that
		// order.
		if(!sysScript.loginScript.login_ok){
			sysScript.loginScript.SetCurrentUser(new string[]{em,string.Empty,pa,social,"0"});
			yield return StartCoroutine(sysScript.loginScript.Login());
		}
		else{
			// When already logged in, the prefs upload is not awaited, and the success branch runs
			// at once.
			StartCoroutine(sysScript.loginScript.UploadPlayerPrefs());
		}
		
		///FINE DEL LOGIN, VERIFICO SE HO ESEGUITO IL LOGIN
		if(sysScript.loginScript.login_ok){
			//ripristino il nome dell'utente nel login
			username=sysScript.loginScript.currentUser.username;
			//faccio partire il recupero informazioni
			yield return StartCoroutine(recuperoInfo.DopoLogin());
			AggiornaStat();
			//e tolgo la schermata del login
			//controllo se è una register,ovvero l'utente si è collegato per la prima volta
			if(sysScript.loginScript.login_type=="register" || username==string.Empty){
				register=true;
				login=true;
			}
			else{
				login=false;
			}
		}
		
		//se il login e' non andato e' andato male rimettiamo il valore a true e riattiviamo la gui
		else{
			login=true;
			// Only error 2 gets a message. Any other failure just shows the login panel again,
			// with no text.
			switch(sysScript.loginScript.login_error){
				case 2:  //wrong password
				msgError=sysScript.langScript.Translate("wrongPass");
				msgErrorTimer=0;
				break;
			}
		}
		
		//setto la posizione y dello scroll in alto, in modo che non compia il refreshing partite
		//all'avvio dell'applicazione
		scrollPosition.y=scrollTextH;
		if(firstLoad){
			firstLoad=false;
		}
		sysScript.nkagn.isLoading=false;
		
	}
	
	
	IEnumerator RetrievePassword(string email){
		
		yield return StartCoroutine(sysScript.loginScript.RemindPassword(email));
		
		// retrievePass is cleared only on success, so the email form stays open after an error.
		if(sysScript.loginScript.retrievePwd_ok){
			sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("passemailresult")+email),null,null,null,string.Empty,new GUIContent(sysScript.langScript.Translate("ok")));
			retrievePass=false;
		}
		else{
			sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("passemailerror")),null,null,null,string.Empty,new GUIContent(sysScript.langScript.Translate("ok")));
		}
	}
	
	
	void OnGUI () {
		
		//INIZIALIZZIAMO LAYOUT GUI
		percWidth=Screen.width*0.01f;
		percHeight=Screen.height*0.01f;
		
		
		sysScript.sysGui.GuiEnabling();
		
		//se stiamo iniziando blocco la prima gui con il background
		if(firstLoad){
			// GuiEnabling still runs, but nothing else is drawn until the first connection check
			// or login ends.
			return;
		}
		//////////////////////////////////
		//LA GRAFICA PARTE DA QUI........
		///////////////////////////////
		//do lo skin della gui
		GUI.skin=space;
		
		
		//definisco il fontsize per la gui
		GUI.skin.label.fontSize=Mathf.FloorToInt(percHeight*4.17f);
		GUI.skin.button.fontSize=Mathf.FloorToInt(percHeight*4.17f);
		GUI.skin.textField.fontSize=Mathf.FloorToInt(percHeight*3.50f);
		for(int i=0;i<GUI.skin.customStyles.Length;i++){
			GUI.skin.customStyles[i].fontSize=Mathf.FloorToInt(percHeight*4.17f);
		}
		
		//DEFINISCO GUI TOP BAR DEL MENU///////////////////////////
		
		if(!sysScript.nkagn.isConnected || login){
			
			float windowWidth=96*percWidth;
			float windowHeight=98*percHeight;
			GUI.BeginGroup(new Rect((100*percWidth-windowWidth)*0.5f,percHeight,windowWidth,windowHeight),string.Empty,GUI.skin.window);
			
			// A fixed 36 × 52 px is taken off for the window's shadow border, whatever the screen
			// size.
			float groupWidth=windowWidth-36;
			float groupHeight=windowHeight-52;
			float groupPosX=(windowWidth-groupWidth)*0.5f;
			float groupPosY=(windowHeight-groupHeight)*0.5f;
			float stdW=60f*percWidth;
			float stdH=10f*percHeight;
			float stdS=30f*percHeight;  //lato bottoni quaratti
			float stsS=stdS*0.25f;      //padding verticale più stretti
			float stdY=(stdH-stsS)*0.5f;
			
			//aggiungiamo le sottovoci nel pannello
			float nI=0; //contatore di quanti elementi sono stati messi nella gui;	
			float smallVoiceH=groupHeight*0.1f;
			float pxPerLabel=0;
			float pxPerArea=smallVoiceH*0.9f;
			float reducLogin=pxPerArea*4;
			
			float tinyPaddingY=(smallVoiceH-pxPerArea)*0.5f;
			float facebookW=2f*smallVoiceH;
			float facebookH=facebookW*1.924f;
			
			GUI.BeginGroup(new Rect(groupPosX,groupPosY,groupWidth,groupHeight));	
			//info sul gioco
			GUI.DrawTexture(new Rect((groupWidth-facebookH)*0.5f,0,facebookH,facebookW),logo);		
			//margine dagli elementi sottostante
			nI+=2;
			
			//se non sono connesso fa apparire il messaggio e un bottone di riconnessione
			if(!sysScript.nkagn.isConnected){
				GUI.skin.label.fontSize=Mathf.FloorToInt(percHeight*5f);
				GUI.Label(new Rect(0,(smallVoiceH)*4,groupWidth,smallVoiceH),sysScript.langScript.Translate("noconnection"));
				if(GUI.Button(new Rect((groupWidth-stdS)*0.5f,smallVoiceH*5+tinyPaddingY,reducLogin,pxPerArea),sysScript.langScript.Translate("reconnect"))){
					//sound feedback
					MasterAudio.FireCustomEvent("ClickMenu");
					StartCoroutine(LoginConnect(sysScript.loginScript.currentUser.email, sysScript.loginScript.currentUser.password, sysScript.loginScript.currentUser.social));
					// Reconnecting also starts IAP in the same click.
					sysScript.inapp.StartIAP(sysScript.gameObject);
				}
				
			}
			else if(login){
				if(retrievePass){
					GUI.Label(new Rect((groupWidth-reducLogin)*0.5f,smallVoiceH*3.5f+tinyPaddingY,reducLogin,pxPerArea),sysScript.langScript.Translate("insertEmail"));
					GUI.SetNextControlName("email");
					email=GUI.TextField(new Rect((groupWidth-reducLogin)*0.5f,smallVoiceH*4.5f+tinyPaddingY,reducLogin,pxPerArea),email);
					// The field shows the translated word as a placeholder. It is cleared on focus
					// and restored when the field is left empty, so the validation below must
					// reject the placeholder itself.
					if(GUI.GetNameOfFocusedControl()=="email" && email==sysScript.langScript.Translate("email")){
						email=string.Empty;
					}
					else if(GUI.GetNameOfFocusedControl()!="email" && email==string.Empty){
						email=sysScript.langScript.Translate("email");
					}
					if(GUI.Button(new Rect((groupWidth-reducLogin)*0.5f,smallVoiceH*5.5f+tinyPaddingY,reducLogin,pxPerArea),sysScript.langScript.Translate("resetPsw"),GUI.skin.customStyles[9])){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						//controllo le stringhe
						msgError=string.Empty;
						msgErrorTimer=0;
						if(email.Length<4 || email==sysScript.langScript.Translate("email") || !IsValid(email)){
							msgError=sysScript.langScript.Translate("errorEmail");
						}
						else{
							StartCoroutine(RetrievePassword(email));
						}
						
					}
					if(GUI.Button(new Rect((groupWidth-reducLogin)*0.5f,smallVoiceH*9+tinyPaddingY,reducLogin,pxPerArea),sysScript.langScript.Translate("back"))){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						
						retrievePass=false;
						
					}
					
				}
				else if(!register){
					////NORMALE
					GUI.Label(new Rect(0,(smallVoiceH)*2+tinyPaddingY,groupWidth,smallVoiceH),sysScript.langScript.Translate("FBlogin"));
					if(GUI.Button(new Rect((groupWidth-reducLogin)*0.5f,(smallVoiceH)*3+tinyPaddingY,reducLogin,pxPerArea),string.Empty,GUI.skin.customStyles[37])){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						sysScript.FacebookLogin(gameObject);
					}
					
					GUI.SetNextControlName("email");
					email=GUI.TextField(new Rect((groupWidth-reducLogin)*0.5f,(smallVoiceH)*5+tinyPaddingY,reducLogin,pxPerArea),email);
					if(GUI.GetNameOfFocusedControl()=="email" && email==sysScript.langScript.Translate("email")){
						email=string.Empty;
					}
					else if(GUI.GetNameOfFocusedControl()!="email" && email==string.Empty){
						email=sysScript.langScript.Translate("email");
					}
					GUI.SetNextControlName("password");
					// Passwords are capped at 15 characters and masked with '*'.
					pass=GUI.PasswordField(new Rect((groupWidth-reducLogin)*0.5f,(smallVoiceH)*6+tinyPaddingY,reducLogin,pxPerArea),pass,'*',15);
					if(GUI.GetNameOfFocusedControl()=="password" && pass==sysScript.langScript.Translate("password")){
						pass=string.Empty;
					}
					else if(GUI.GetNameOfFocusedControl()!="password" && pass==string.Empty){
						pass=sysScript.langScript.Translate("password");
					}
						
					if(GUI.Button(new Rect((groupWidth-reducLogin)*0.5f,(smallVoiceH)*7+tinyPaddingY,reducLogin,pxPerArea),sysScript.langScript.Translate("login"),GUI.skin.customStyles[9])){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						//controllo le stringhe
						msgError=string.Empty;
						msgErrorTimer=0;
						// The password is checked before the email, so only one error shows at a
						// time. Four characters is the minimum for both.
						if(pass.Length<4 || pass==sysScript.langScript.Translate("password")){
							msgError=sysScript.langScript.Translate("errorPass");
						}
						else if(email.Length<4 || email==sysScript.langScript.Translate("email") || !IsValid(email)){
							msgError=sysScript.langScript.Translate("errorEmail");
						}
						else{
							StartCoroutine(LoginConnect(email,pass,"inApp"));
						}
					}
					if(GUI.Button(new Rect(0,smallVoiceH*9+tinyPaddingY,groupWidth,pxPerArea),sysScript.langScript.Translate("resetPsw"),GUI.skin.customStyles[18])){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
												
						retrievePass=true;
						
					}
				}
				else{
					////REGISTER
					GUI.Label(new Rect((groupWidth-reducLogin)*0.5f,smallVoiceH*3.5f+tinyPaddingY,reducLogin,pxPerArea),sysScript.langScript.Translate("chooseName"));
					GUI.SetNextControlName("username");
					username=GUI.TextField(new Rect((groupWidth-reducLogin)*0.5f,smallVoiceH*4.5f+tinyPaddingY,reducLogin,pxPerArea),username);
					if(GUI.GetNameOfFocusedControl()=="username" && username==sysScript.langScript.Translate("username")){
						username=string.Empty;
					}
					else if(GUI.GetNameOfFocusedControl()!="username" && username==string.Empty){
						username=sysScript.langScript.Translate("username");
					}
					
					if(GUI.Button(new Rect((groupWidth-reducLogin)*0.5f,smallVoiceH*5.5f+tinyPaddingY,reducLogin,pxPerArea),sysScript.langScript.Translate("change"),GUI.skin.customStyles[9])){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						//faccio l'aggiornamento dei dati mandando il nome interessato
						username=username.Replace(" ","");
						//in questa lasciamo l'utente in login finché non otteniamo una risposta dal server
						msgError=string.Empty;
						msgErrorTimer=0;
						if(username.Length>3){
							recuperoInfo.CambiaNome(username);
							//setto la variabile register a false perché dopo la modifica verrà impostata a true se il server risponderà
							//positivamente, in caso contrario sarà false, perché l'utente sarà già stato loggato.
							register=false;
							login=false;
						}
						else{
							msgError=sysScript.langScript.Translate("usernameTooShort");
						}
					}
				}
				
			}
			//scrivo l'errore eventuale
			if(msgError!=string.Empty && msgErrorTimer<3){
				msgErrorTimer+=Time.deltaTime;
				GUI.Label(new Rect(0,smallVoiceH*8+tinyPaddingY,groupWidth,pxPerArea),msgError);
			}
			GUI.EndGroup();
			GUI.EndGroup();
			
		}
		else{
			float windowWidth=96*percWidth;
			float windowPosX=(100*percWidth-windowWidth)*0.5f;
			float windowHeight=14*percHeight;
			GUI.BeginGroup(new Rect(windowPosX,0,windowWidth,windowHeight),string.Empty);	
				
				/////// DISEGNIAMO I SOLITI 5 BOTTONI CHE FINORA ERANO
				//SULL'ASSE X
				//NEI TASTI TENIAMO IL PADDING /PLUS/2PLUS/3PLUS/4PLUS -- 5PLUS
				float btnH=8*percHeight;
				string[] menuB={sysScript.langScript.Translate("home"),sysScript.langScript.Translate("store"),sysScript.langScript.Translate("refresh"),sysScript.langScript.Translate("stats"),sysScript.langScript.Translate("settings")};
				
				for(int n=0;n<menuB.Length;n++){
					//metto la posizione del padding dall'alto
					GUI.skin.customStyles[10+n].contentOffset=new Vector2(0,btnH*0.6f);
					GUI.skin.customStyles[10+n].fontSize=Mathf.FloorToInt(percHeight*2.5f);
					 
					// The five button centres sit at 10%, 30%, 50%, 70% and 90% of the window
					// width. With a width of 1000 and btnH 80, button 2 spans x 460 to 540.
					Rect positionBtn=new Rect(0.1f*windowWidth+0.2f*windowWidth*n-btnH*0.5f,(windowHeight-btnH)*0.4f,btnH,btnH);
					
					//oscuro le stelle del background se sono nella pagina di selezione
					if(schermata==n){
						GUI.color=new Color(0.5f,0.5f,0.5f,0.5f);
					}
					else{
						// The matrix is saved before rotating and restored afterwards, so only the
						// background texture turns and the button itself stays upright.
						Matrix4x4 matrixBU = GUI.matrix;
		     			GUIUtility.RotateAroundPivot (ang[n], positionBtn.center);
						GUI.DrawTexture(positionBtn,fondoBtn);
						
						ang[n]+=20*Time.deltaTime;
						GUIUtility.RotateAroundPivot (0, Vector2.zero);
         				GUI.matrix = matrixBU;
					}
					
					if(GUI.Button(positionBtn,menuB[n].ToUpper(),GUI.skin.customStyles[10+n])){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						
						scrollPosition=Vector2.zero;
						//resetto quasiasi msg di errore
						msgError=string.Empty;
						schermata=n;
						//disabilito la pagina iap se sto uscendo
						if(schermata!=1){
							iapScript.enabled=false;
						}
						
						//se scelgo stastistiche aggiorno le statistiche
						if(schermata==3){
							AggiornaStat();
						}
						
						//analytics
						switch(schermata){
						case 0: GoogleAnalytics.Client.SendEventHit("menu","click","home",-1);
							// The dashboard opens scrolled down by scrollTextH, with the refresh
							// label hidden above.
							scrollPosition.y=scrollTextH; //nella prima schermata la scrollView comincia più in basso
							break;
						case 1: GoogleAnalytics.Client.SendEventHit("menu","click","store",-1);
							break;
						case 2: GoogleAnalytics.Client.SendEventHit("menu","click","refresh",-1);
							break;
						case 3: GoogleAnalytics.Client.SendEventHit("menu","click","stats",-1);
							break;
						case 4: GoogleAnalytics.Client.SendEventHit("menu","click","settings",-1);
							break;
						case 5: GoogleAnalytics.Client.SendEventHit("menu","click","newgame",-1);
							break;
						}
						
					}
					if(schermata==n){
						//rimetto a bianco il colore del background
						GUI.color=Color.white;
					}
				}
			GUI.EndGroup();
			

			////SCHERMATA CON I CONTENUTI
			float panelWindowHeight=76*percHeight;
			
			// While the IAP component is enabled, this whole content panel is skipped. Case 1
			// calls OpenIAP only while the component is disabled.
			if(!iapScript.enabled){
			
			
			float groupWidth=windowWidth-36;  //il particolare delle ombre
			float groupHeight=panelWindowHeight-52;
			float groupPosX=(windowWidth-groupWidth)*0.5f;
			float groupPosY=(panelWindowHeight-groupHeight)*0.5f;
			float stdH=9*percHeight;
			//puliamo da ogni sbavature X
			float nI=0; //contatore di quanti elementi sono stati messi nella gui;
			float pxPerLabel=0;
			float pxBigLabel=groupWidth*0.8f;  //quaratto bottoni
			float stsB=8*percHeight;      //altezza dei bottoni piccoli
			float bigPaddingX=(groupWidth-pxBigLabel)*0.5f;    //calcola lo spazio deglle ombre dei widget
			float tinyPaddingY=(stdH-stsB)*0.5f;
			
			Rect stdPos=new Rect(bigPaddingX,0,pxBigLabel,stdH); //100% LABEL			
			
			//PANNELLO CON il regolatore di scorrimento
			GUI.BeginGroup(new Rect(windowPosX,windowHeight,windowWidth,panelWindowHeight),string.Empty,GUI.skin.window);
			
			//sincronizziamo l'inizio del gruppo sui valori massimi del contenuto della schermata
			if(schermata==0 && lungScroll<groupHeight+scrollTextH){
				lungScroll=Mathf.CeilToInt(groupHeight+scrollTextH);
			}
			
			
			//inizio dello scorrimento
			scrollPosition=GUI.BeginScrollView(new Rect(groupPosX,groupPosY,groupWidth,groupHeight),scrollPosition,new Rect(0,0,0,lungScroll),GUIStyle.none,GUIStyle.none);
			switch(schermata){
				
				case 0:
					//partite correnti
					//sposto il punto di partenza dal basso di scrollY in quando mi serve l'area riservata al ricarico delle partite
					float extraPosY=bigPaddingX*1.5f+stsB*2+scrollTextH;
					
					if(releaseToRefresh){
						GUI.Label(new Rect(0,0,groupWidth,scrollTextH),sysScript.langScript.Translate("releaseRefresh"));
					}
					else{
						GUI.Label(new Rect(0,0,groupWidth,scrollTextH),sysScript.langScript.Translate("pullRefresh"));
					}
					
					//Training
					if(GUI.Button(new Rect(bigPaddingX,(bigPaddingX*0.5f)+scrollTextH,pxBigLabel,stsB),sysScript.langScript.Translate("training"))){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						
						GoogleAnalytics.Client.SendEventHit("menu","click","training",-1);
						
						// The multiplayer flag is saved before the single game starts.
						sysScript.ppScript.SetBool("multiplayer",false,true,false);
						recuperoInfo.PartitaSingle();
					}
					if(GUI.Button(new Rect(bigPaddingX,bigPaddingX+stsB+scrollTextH,pxBigLabel,stsB),sysScript.langScript.Translate("newBattles"),GUI.skin.customStyles[9])){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						//il testo del button diventa quello di una nuova schermata che permetta di cercare un utente su cui
						//fare le battaglie
						schermata=5; //schermata di ricerca avversario
					}
					//divisione delle partite correnti
					
					if(myGameTo.Count!=0 || myGameFrom.Count!=0){
						GUI.Label(new Rect(0,extraPosY,groupWidth,stdH),sysScript.langScript.Translate("currentBattles"),GUI.skin.customStyles[42]);
						nI++;
					}
					foreach(Partita p in myGameTo){
						BattlesBox(new Rect(0,extraPosY+nI*(stdH+pxPerLabel),groupWidth,stdH),stdPos,sysScript.langScript.Translate("yourturn"),p,yourTurn);
						nI++;
					}
					foreach(Partita p in myGameFrom){
						BattlesBox(new Rect(0,extraPosY+nI*(stdH+pxPerLabel),groupWidth,stdH),stdPos,sysScript.langScript.Translate("notyourturn"),p,notYourTurn);
						nI++;
					}
					if(myGameEnded.Count!=0){
						GUI.Label(new Rect(0,extraPosY+nI*(stdH+pxPerLabel),groupWidth,stdH),sysScript.langScript.Translate("finishtBattles"),GUI.skin.customStyles[42]);
						nI++;
					}
					foreach(Partita p in myGameEnded){
						string winner;
						Texture icon2;
						//vediamo chi ha vinto
						if(p.WinGame()){
							winner=sysScript.langScript.Translate("win");
							icon2=win;
						}
						else{
							winner=sysScript.langScript.Translate("lose");
							icon2=lose;
						}
						BattlesBox(new Rect(0,extraPosY+nI*(stdH+pxPerLabel),groupWidth,stdH),stdPos,winner,p,icon2,true);
						nI++;
					}

					//SCROLLBAR
					//la posizione della scrollbar è calcolata sulla base delle battaglie in atto
					lungScroll=Mathf.CeilToInt(extraPosY+nI*(stdH+pxPerLabel));
					
					break;
					
				case 1:
					//iniziamo il listing dei negozi
					//con il pannello sopra i coins;
					if(!iapScript.enabled){
						iapScript.OpenIAP(new Rect(windowPosX, windowHeight, windowWidth, panelWindowHeight),false);
					}
				break;
				
				case 2:
					//refresh partite
					StartCoroutine(recuperoInfo.RecuperaPartite(false));
					schermata=0;
					scrollPosition.y=scrollTextH; //nella prima schermata la scrollView comincia più in basso
				break;
				
				case 3:
					float labelWidth=groupWidth*0.1f;
					float textLabelW=groupWidth*0.6f-labelWidth;
					float numberLabel=groupWidth*0.4f-labelWidth;
					// statistiche and statsGiocatore are paired by index, so both must keep 7
					// entries in the same order as AggiornaStat fills them.
					for(int i=0;i<statistiche.Length;i++){
						float rigaY=nI*(stdH+pxPerLabel);
						GUI.Label(new Rect(0,rigaY,groupWidth,stdH),string.Empty,GUI.skin.customStyles[42]);
						GUI.Label(new Rect(labelWidth,rigaY,textLabelW,stdH),sysScript.langScript.Translate(statistiche[i]),GUI.skin.customStyles[33]);
						GUI.Label(new Rect(labelWidth+textLabelW,rigaY,numberLabel,stdH),statsGiocatore[i].ToString(),GUI.skin.customStyles[41]);
						nI++;
					}
					//scrolling
					lungScroll=Mathf.CeilToInt(nI*stdH);
					break;
					
				//settings
				case 4:
					Texture iconMusic=musicIconOff;
					string testoMusica=sysScript.langScript.Translate("off");
					if(musicImp){
						iconMusic=musicIconOn;
						testoMusica=sysScript.langScript.Translate("on");
						
						
					}
					if(SettingsBox(new Rect(0,nI*(stdH+pxPerLabel),groupWidth,stdH),stdPos,sysScript.langScript.Translate("music")+": "+testoMusica,iconMusic)){
						//faccio il cambiamento
						musicImp=!musicImp;
						// The toggle is saved right away and both master volumes are set to 0 or 1
						// to match.
						sysScript.ppScript.SetBool("music",musicImp);
						if(!musicImp){
							MasterAudio.MasterVolumeLevel=0;
							MasterAudio.PlaylistMasterVolume=0;							
						}
						else{
							MasterAudio.MasterVolumeLevel=1;
							MasterAudio.PlaylistMasterVolume=1;							
						}
					}
					nI++;
					//linguaggio settings
					//mi calcolo le bandiere, dal solo nome che mi tira outta
					Texture icon=null;
					// Only en and it have a flag. For any other language the icon is null.
					if(sysScript.langScript.lang=="en"){
						icon=GUI.skin.customStyles[39].normal.background;
					}
					else if(sysScript.langScript.lang=="it"){
						icon=GUI.skin.customStyles[38].normal.background;
					}
					if(SettingsBox(new Rect(0,nI*(stdH+pxPerLabel),groupWidth,stdH),stdPos,sysScript.langScript.Translate("langName"),icon,true)){
						//cambiamo lingua con il metodo GUI vicino al LanguageScript
						sysScript.langScript.NextLanguage();
					}
					nI++;
					//aggiungo spazio
					nI+=0.5f;
					//cambiare username
					GUI.SetNextControlName("username");
					username=GUI.TextField(new Rect(bigPaddingX,nI*(stdH+pxPerLabel),pxBigLabel,stdH),username);
					if(GUI.GetNameOfFocusedControl()=="username" && username==sysScript.langScript.Translate("username")){
						username=string.Empty;
					}
					else if(GUI.GetNameOfFocusedControl()!="username" && username==string.Empty){
						username=sysScript.langScript.Translate("username");
					}
					nI++;
					if(GUI.Button(new Rect(bigPaddingX,nI*(stdH+pxPerLabel),pxBigLabel,stdH),sysScript.langScript.Translate("changeName"))){
						MasterAudio.FireCustomEvent("ClickMenu");
						//faccio l'aggiornamento dei dati mandando il nome interessato
						username=username.Replace(" ","");
						//in questa lasciamo l'utente in login finché non otteniamo una risposta dal server
						msgError=string.Empty;
						msgErrorTimer=0;
						// Here a rename leaves login and register untouched, unlike the register
						// panel.
						if(username.Length>3){
							recuperoInfo.CambiaNome(username);
						}
						else{
							msgError=sysScript.langScript.Translate("usernameTooShort");
						}
					}
					nI++;
					//scrivo l'errore eventuale
					if(msgError!=string.Empty && msgErrorTimer<3){
						msgErrorTimer+=Time.deltaTime;
						GUI.Label(new Rect(0,nI*(stdH+pxPerLabel),groupWidth,stdH),msgError);
						nI++;
					}
					//ancora spazio
					nI+=0.5f;
					//credits
					if(SettingsBox(new Rect(0,nI*(stdH+pxPerLabel),groupWidth,stdH),stdPos,sysScript.langScript.Translate("credits"),creditsIcon)){
						schermata=6;
					}
					nI++;
					
					//recupero i pixel eventuali dallo scrolling
					lungScroll=Mathf.CeilToInt(nI*stdH);
					
				break;
				
				//schermata di ricerca avversario
				case 5:
					GUI.Label(new Rect(0, nI*(stdH+pxPerLabel), groupWidth, stdH), sysScript.langScript.Translate("searchVs"), GUI.skin.customStyles[42]);
					nI++;
					
					testoRicerca=GUI.TextField(new Rect(bigPaddingX,nI*(stdH+tinyPaddingY),pxBigLabel,stsB),testoRicerca);
					
					//solo se immetto più di 2 caratteri cerco il tipo, ti faccio apparire la lista dei nomi se li hai già aggiunti con il server
					nI++;
					// testoCercato keeps the last query sent, so OnGUI, which runs several times
					// per frame, starts FriendsSuggest once per change of text and never while a
					// load is running or for fewer than 3 characters.
					if(testoCercato!=testoRicerca && testoRicerca.Length>2 && !sysScript.nkagn.isLoading){
						testoCercato=testoRicerca;
						//aggiorno la stampa delle opzioni di ricerca per aiutare il tizio che digita stronzate
						StartCoroutine(sysScript.nkagn.FriendsSuggest(testoRicerca));
					}
					if(testoRicerca.Length>2){
						// friendsSuggest is two-dimensional, so Length counts every cell and
						// dividing by 3 gives the row count for a three-column table: 4 rows × 3 =
						// 12 cells gives 4 buttons. Only columns 0 and 1 are read.
						for(int i=0;i<sysScript.nkagn.friendsSuggest.Length/3;i++){
							if(GUI.Button(new Rect(bigPaddingX,nI*(stdH+pxPerLabel),pxBigLabel,stdH),sysScript.nkagn.friendsSuggest[i,1].ToString())){
								MasterAudio.FireCustomEvent("ClickMenu");
								
								recuperoInfo.AggiuntaAmico(sysScript.nkagn.friendsSuggest[i,0],sysScript.nkagn.friendsSuggest[i,1]);
							}
							nI++;
						}
					}
					nI++;
					
					if(GUI.Button(new Rect(bigPaddingX,nI*(stdH+tinyPaddingY),pxBigLabel,stsB),sysScript.langScript.Translate("randomVs"),GUI.skin.customStyles[9])){
						//sound feedback
						MasterAudio.FireCustomEvent("ClickMenu");
						
						recuperoInfo.AvversarioCasuale();
					}
					
					nI++;
					nI++; //metto un saltino
					
					
					GUI.Label(new Rect(0, nI*(stdH+pxPerLabel), groupWidth, stdH), sysScript.langScript.Translate("friend"), GUI.skin.customStyles[42]);
					nI++;
					
					float dimCestino=stdH*0.3f;
					foreach(Amico a in myFriendList){
						// Friends named "null" or with an empty name are skipped and take no row.
						if(a.GetName()=="null" || a.GetName()==string.Empty){
						}
						else{

							if(GUI.Button(new Rect(bigPaddingX,nI*(stdH+pxPerLabel),pxBigLabel,stdH),a.ToString())){
								//sound feedback
								MasterAudio.FireCustomEvent("ClickMenu");
								
								sysScript.ppScript.SetBool("multiplayer",true,true,false);
								recuperoInfo.NuovaPartita(a);
							}
							if(GUI.Button(new Rect((bigPaddingX-dimCestino)-stdH*0.2f,nI*(stdH+pxPerLabel)+(stdH-dimCestino)*0.5f,dimCestino,dimCestino),string.Empty,GUI.skin.customStyles[36])){
								//sound feedback
								MasterAudio.FireCustomEvent("ClickMenu");
								
								// The id is kept until the popup answers, and only one is held at
								// a time. "deleteFriend" routes the answer to DeleteFriend through
								// PopupCallback.
								pendingFriendId=a.GetId();
								sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("delFriend1")+a.GetName()+sysScript.langScript.Translate("delFriend2")),GUIContent.none,new GUIContent(sysScript.langScript.Translate("yes")),gameObject,"deleteFriend",new GUIContent(sysScript.langScript.Translate("no")));
							}
							nI++;
						
						}
					}
					//scrolling
					lungScroll=Mathf.CeilToInt(nI*stdH);
				break;
				
				//credits
				case 6:
					//iniziamo a scrivere tutti i creditti
					float credsH=5*percHeight;
					for(int i=0;i<creds.Count;i++){
						// nI starts at 0 in this case and steps once per entry, so CeilToInt(nI)
						// equals i here. Each row sits one credsH lower than its index, so with
						// credsH 50 entry 3 is drawn at y 200.
						GUI.Label(new Rect(0,credsH*nI+credsH,groupWidth,credsH),creds[Mathf.CeilToInt(nI)].ToString());
						nI++;
					}
					nI++;
					//ora metto il logo di telbeTor
					float wLogo=25*percWidth;
					Rect posLogo=new Rect((groupWidth-wLogo)*0.5f,credsH*nI+credsH,wLogo,wLogo);
					// Both halves of the texture are drawn into the same rect, the lower half
					// first and then the upper half on top, so the logo fills the square twice as
					// wide as its half-height source.
					GUI.DrawTextureWithTexCoords(posLogo,telbeTor,new Rect(0f,0f,1f,0.5f));
					GUI.DrawTextureWithTexCoords(posLogo,telbeTor,new Rect(0f,0.5f,1f,0.5f));
					
					//salto un po' di spazio
					nI++;
					nI++;
					
					// The scroll length adds the logo's height, since the logo is square.
					lungScroll=Mathf.CeilToInt(nI*credsH+wLogo);
					
					break;
				
			}
			
			GUI.EndScrollView();
			GUI.EndGroup();
		}
			//pannello sotto
			
			//dichiaro l'altezza e lo stile che aumenta il padding destro in base all'altezza
			float vBottomBar=100*percHeight-(windowHeight+panelWindowHeight);
			// The text offset equals the bar height, so the money text starts to the right of a
			// square of that size.
			GUI.skin.customStyles[28].contentOffset=new Vector2(vBottomBar,0);
			GUI.BeginGroup(new Rect(windowPosX,windowHeight+panelWindowHeight,windowWidth,vBottomBar),string.Empty);
			if(GUI.Button(new Rect(percWidth,0,vBottomBar,vBottomBar),statsGiocatore[0].ToString(),GUI.skin.customStyles[28])){
				schermata=1; //negozio
				scrollPosition=Vector2.zero;
			}
			//riquadro ketchup
			float dimKetchup=vBottomBar*0.8f;
			float paddingKetchup=(vBottomBar-dimKetchup)/2;
			if(GUI.Button(new Rect(windowWidth-percWidth-dimKetchup*2,paddingKetchup,dimKetchup*2,dimKetchup),string.Empty,GUI.skin.customStyles[3])){
				sysScript.MoreGamesOpen();
			}	
			
			GUI.EndGroup();
		}
	}
	
	//funzione che aggiorna i dati delle statistiche
	public void AggiornaStat(){
		//prende i dati da player prefs e li scrive in statsGiocatore
		statsGiocatore[0]=sysScript.ppScript.GetInt("money",false);
		statsGiocatore[1]=sysScript.ppScript.GetInt("level",false);
		statsGiocatore[2]=sysScript.ppScript.GetInt("exp",false);
		
		statsGiocatore[3]=sysScript.ppScript.GetInt("win",false);
		statsGiocatore[4]=sysScript.ppScript.GetInt("lose",false);
		statsGiocatore[5]=sysScript.ppScript.GetInt("water",false);
		statsGiocatore[6]=sysScript.ppScript.GetInt("fire",false);
	}
	
	//GUI creditsi
	
	private ArrayList Credits(){
		ArrayList arrayForCreds=new ArrayList();
		//array con tutti i nomi
		string[] nomi=new string[17];
		nomi[0]="Alessio Moretti";
		nomi[1]="Bruno Moretti";
		nomi[2]="Carlo Bianchi";
		nomi[3]="Dino Ferri";
		nomi[4]="Ettore Galli";
		nomi[5]="Fabio Rinaldi";
		nomi[6]="Gino Serra";
		nomi[7]="Ivo Conti";
		nomi[8]="Lino Marini";
		nomi[9]="Nico Fontana";
		nomi[10]="Oreste Villa";
		nomi[11]="Paola Lombardi";
		nomi[12]="Renzo Testa";
		nomi[13]="Rita Caruso";
		nomi[14]="Ugo Barbieri";
		nomi[15]="Vera Mancini";
		nomi[16]="Zoe Ricci";
		//tutti i nomi pronti
		
		arrayForCreds.Add("Game project by ".ToUpper());
		arrayForCreds.Add("The Moretti Brothers");
		arrayForCreds.Add(string.Empty);
		
		
		arrayForCreds.Add("Marketing".ToUpper());
		arrayForCreds.Add(nomi[16]);
		arrayForCreds.Add(string.Empty);
		
		arrayForCreds.Add("3D Artists".ToUpper());
		arrayForCreds.Add(nomi[11]);
		arrayForCreds.Add(nomi[12]);
		arrayForCreds.Add(nomi[13]);
		arrayForCreds.Add(string.Empty);
		
		arrayForCreds.Add("2D Artist".ToUpper());
		arrayForCreds.Add(nomi[14]);
		arrayForCreds.Add(string.Empty);
		
		arrayForCreds.Add("GUI Designer".ToUpper());
		arrayForCreds.Add(nomi[15]);
		arrayForCreds.Add(string.Empty);
		
		arrayForCreds.Add("Programming".ToUpper());
		//engine
		for(int i=1;i<11;i++){
			arrayForCreds.Add(nomi[i]);
		}
		arrayForCreds.Add(string.Empty);
		
		arrayForCreds.Add("Music & Sound Effects".ToUpper());
		arrayForCreds.Add("Sample Beats & Demo Tone");
		arrayForCreds.Add(string.Empty);
					
		return arrayForCreds;
	}
	
	/// <summary>
	/// Draws one game row: the status text, a 1 px divider, the opponent's name, the icon on the
	/// right, and, unless completed, a trash button to the left of the row.
	/// </summary>
	private void BattlesBox(Rect posGroup,Rect posButton,string topMsg,Partita partita,Texture icon,bool completed=false){
		GUI.BeginGroup(posGroup,string.Empty);
		//calcolo la posizione del testo e dell'icona
		float pad=posButton.height*0.2f; //padding sx e dx
		float iconDim=posButton.height*0.6f; //dimensione icone
		float dimCestino=posButton.height*0.3f; //grandezza cestino
		// The text width leaves room for the icon and both paddings: with height 100 and width
		// 800, pad is 20, the icon 60, and the text 700.
		float xposOpponent=posButton.width-2*pad-iconDim; //fino a metà di icona
		

		GUI.skin.customStyles[35].fontSize=Mathf.FloorToInt(posButton.height*0.3f);
		
		if(GUI.Button(posButton,string.Empty)){
			// A press that ends while the first touch is still moving counts as a scroll, not a
			// choice, so no game opens.
			if(Input.touchCount>0 && Input.GetTouch(0).phase==TouchPhase.Moved){
				//do nothing
			}
			else{
				//sound feedback
				MasterAudio.FireCustomEvent("ClickMenu");
				
				sysScript.ppScript.SetBool("multiplayer",true,true,false);
				recuperoInfo.EntraInPartita(partita);
			}
		}
		GUI.Label(new Rect(posButton.x+pad,0,xposOpponent,posButton.height*0.5f),topMsg,GUI.skin.customStyles[35]); //topmsg
		
		GUI.Label(new Rect(posButton.x, posButton.height*0.5f-0.5f, xposOpponent+pad,1), string.Empty, GUI.skin.customStyles[34]); //linea spezzata
		
		GUI.Label(new Rect(posButton.x+pad,posButton.height*0.5f,xposOpponent,posButton.height*0.5f),partita.ToString(),GUI.skin.customStyles[33]); //nome dell'avversario
		
		GUI.DrawTexture(new Rect(posButton.x+posButton.width-iconDim-pad,pad,iconDim,iconDim),icon); //icona al centro a destra
		
		//cestino a sinistra del bottone
		if(!completed){
			if(GUI.Button(new Rect(posButton.x-dimCestino-pad,(posButton.height-dimCestino)*0.5f,dimCestino,dimCestino),string.Empty,GUI.skin.customStyles[36])){
			
				// The same drag guard keeps a scroll from opening the delete popup.
				if(Input.touchCount>0 && Input.GetTouch(0).phase==TouchPhase.Moved){
					//do nothing
				}
				else{
					//sound feedback
					MasterAudio.FireCustomEvent("ClickMenu");
					
					// The id is held for the "deleteGame" answer in the same way.
					pendingGameId=partita.GetIdGame();
					sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("delGame")),GUIContent.none,new GUIContent(sysScript.langScript.Translate("yes")),gameObject,"deleteGame",new GUIContent(sysScript.langScript.Translate("no")));
				}
				
			}
		}
		GUI.EndGroup();
	}
	
	//creazione gruppi grafici per le impostazioni
	private bool SettingsBox(Rect posGroup,Rect posButton,string labelText,Texture icon,bool lang=false){
		bool pressButton=false;
		
		GUI.BeginGroup(posGroup,string.Empty);
		//calcolo la posizione del testo e dell'icona
		float pad=posButton.height*0.2f; //padding sx e dx
		float iconDim=posButton.height*0.6f; //dimensione icone
		float wLabel=posButton.width-2*pad-iconDim;

		GUI.skin.customStyles[35].fontSize=Mathf.FloorToInt(posButton.height*0.3f);
		
		if(GUI.Button(posButton,string.Empty)){
			//sound feedback
			MasterAudio.FireCustomEvent("ClickMenu");
			
			pressButton=true;
		}
		if(!lang){
			GUI.Label(new Rect(posButton.x+pad,0,wLabel,posButton.height),labelText); //LABEL
	
			GUI.DrawTexture(new Rect(posButton.x+posButton.width-iconDim-pad,pad,iconDim,iconDim),icon); //icona a destra
		}
		else{
			//se sto gestendo la sezione lingua faccio i conti ed aggiungo l'icona prima del testo piu' la versione aumentata
			wLabel=posButton.width-4*pad-2*iconDim;
			GUI.DrawTexture(new Rect(posButton.x+pad,pad,iconDim,iconDim),icon); //icona a sin con pad da sin
			GUI.Label(new Rect(posButton.x+2*pad+iconDim,0,wLabel,posButton.height),labelText); //label
			GUI.DrawTexture(new Rect(posButton.x+posButton.width-iconDim-pad,pad,iconDim,iconDim),nextArrow); //icona a destra
		}
		GUI.EndGroup();
		
		return pressButton;
	}
	
	public bool IsValid(string email)
    {
        // Matches anywhere inside the string, between word boundaries, not against the whole
        // string. The part after the last dot must be 2 to 4 letters, in any case.
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\b[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        System.Text.RegularExpressions.MatchCollection matches = regex.Matches(email);

        if (matches.Count > 0)
            return true;
        else
            return false;
 
    }

	private void DeleteGame(){
		//faccio la chiamata al gameController incaricandolo di eliminare il game
		recuperoInfo.EliminaGame(pendingGameId);
	}
	
	private void DeleteFriend(){
		//faccio la chiamata al gameController incaricandolo di eliminare l'amico
		recuperoInfo.EliminaAmico(pendingFriendId);
	}
	
	//risposta dal popup:
    private void PopupCallback(string name){
	
		// The names must match those passed to OpenPopup. Any other name is ignored.
		switch(name){
			case "deleteGame": 
				DeleteGame();
				break;
			case "deleteFriend":
				DeleteFriend();
				break;
			// These fields hold the same list objects taken from RecuperoInformazioni in Start, so
			// clearing them empties those lists too.
			case "logout":
				//pulisco le liste di gamecontroller
				myGameFrom.Clear();
				myGameTo.Clear();
				myGameEnded.Clear();
				myFriendList.Clear();
				//faccio il logout di playerprefs pulendo i dati di login
				sysScript.loginScript.Logout();
				//riporto alla schermata 0
				schermata=0;
				login=true;
				break;
			case "quit":
				Application.Quit();
				break;
			
		}
    }
	
}
