/*
 * Draws the battle screen with immediate-mode GUI and turns presses and drags on the weapon button
 * into weapon choices. Awake and Start cache components from the zGameController and zSystem
 * objects. OnGUI lays everything out in screen percentages and stores rectArma, which Update
 * hit-tests. A press, drag and release on that rectangle reaches ControlloArmi, which sets the
 * radar or meteor flag on GameController through SwitchWeapon. MostraMessaggio starts a
 * frame-counted comment animation that Update advances and OnGUI draws.
 */
using UnityEngine;
using Facebook.MiniJSON;
using MarchingBytes;

public class GUIBattaglia : MonoBehaviour 
{

    GameController gm;
	GameControllerLogicaPartita gmlp;
	GameControllerSingle gameControllerSingle;
	public GUISkin space;
	public Texture fondoBtn;
	/// <summary>
	/// Indexes below half the length are drawn while the chosen weapon is armed, the upper half
	/// while it is not.
	/// </summary>
	public Texture2D[] armaTxt;
	private Rect rectArma;
	/// <summary>
	/// Parallel to weaponPrezzo and indexed by chosenWeapon, which only takes 0 or 1.
	/// </summary>
	private string[] weaponName = {"Radar", "Meteor"};
	private int[] weaponPrezzo = {40,100};

	public int msg;
	private Vector3 posMouseIniziale;
	/// <summary>
	/// percWidth and percHeight are one percent of the screen in pixels; checkMove is the
	/// horizontal drag in pixels; the icon and comment fields are animation positions in percent
	/// units.
	/// </summary>
	private float percWidth, percHeight, checkMove, ang, xIconaSx, yCommento, dimIcona, xCommento, xIconaDx, wCommento;
	private int timer = 0, chosenWeapon = 0, attacchi = 0;
	private bool weaponTouch = false, primorand = false, spegniBottone = false;
	public bool radarUsato = false, coloreBianco = false, msgShow = false;
	private string myName, msgAttacchi= string.Empty, commentoScelto;
	private string[] tips = new string[2];
	private GUIMessaggiFineTurno guiFineTurno;
	private GuiIAP iapScript;
	private SystemaScript sysScript;
	private PosizionaNavi ps;
	// Use this for initialization
	void Awake() 
	{
		GameObject gmc=GameObject.Find("zGameController");
		gm=gmc.GetComponent<GameController>();
		gmlp=gmc.GetComponent<GameControllerLogicaPartita>();
		gameControllerSingle=gmc.GetComponent<GameControllerSingle>();
		ps=gmc.GetComponent<PosizionaNavi>();
		guiFineTurno = gmc.GetComponent<GUIMessaggiFineTurno>();
		iapScript = gmc.GetComponent<GuiIAP>();
		percHeight=Screen.height*0.01f;
		percWidth=Screen.width*0.01f;
	}

	void Start ()
	{
		sysScript = GameObject.Find("zSystem").GetComponent<SystemaScript>();
		myName = sysScript.ppScript.GetString("player_name");
		spegniBottone = false;
		bool music = sysScript.ppScript.GetBool("music");
		if (music == false){
			MasterAudio.MasterVolumeLevel = 0;
			MasterAudio.PlaylistMasterVolume =0;
		}
		tips[0] = sysScript.langScript.Translate ("tippone0");
		tips[1] = sysScript.langScript.Translate ("tippone1");
		// The purchase window is disabled in single player, which also keeps it from blocking the
		// input check in Update.
		if (!gm.multiplayerActive){
			iapScript.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Input is read only on the player's own turn, outside ship placement, and while no popup,
		// end-turn message or purchase window is showing.
		if (gm.toccaAme && !gm.spostamento && !sysScript.sysGui.popup && !guiFineTurno.enabled && !iapScript.enabled){
			if (!weaponTouch && ((Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)) && (rectArma.Contains(Input.mousePosition) || (Input.touchCount>0 && rectArma.Contains(Input.GetTouch(0).position)))){
				weaponTouch = true;
			}
			if ((Input.GetMouseButtonDown (0))){
				posMouseIniziale = Input.mousePosition; 
			}
			// Touch drags add up per-frame deltas, while the mouse measures from the press point;
			// both give the total horizontal distance.
			if ((Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Moved) || Input.GetMouseButton(0)){
				if (weaponTouch){
					if (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Moved) 
						checkMove+=Input.GetTouch(0).deltaPosition.x;
					else
						checkMove=(Input.mousePosition.x-posMouseIniziale.x); 
				}
			}
			if ((Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp (0)){
				if (weaponTouch == true){
					if (!gm.spostamento && !sysScript.sysGui.popup)
						ControlloArmi();
					checkMove=0;
					weaponTouch = false;
				}
			}
		}
		if (msgShow == true){
			// Trace: the left icon moves left by 1, 2, 3… per frame, from 40 to 4 by frame 8,
			// while the comment widens to 72; the text appears from frame 9.
			if (timer==0){
				yCommento = dimIcona = 10;
				xIconaSx= 40;xCommento = xIconaDx= 50;
				wCommento=0;
			}
			timer++;
			if (timer < 33){
				if (xIconaSx > 8){
					xIconaSx-=timer;
					xCommento-=timer;
					xIconaDx+=timer;
					wCommento+=timer*2;
				} else {
					msgAttacchi = commentoScelto;
				}
			}
			// Held until frame 100. The icons then return in growing steps, passing 40 at frame
			// 106, and the next frame resets everything and clears msgShow.
			if (timer > 100){
				if (xIconaSx<40){
					msgAttacchi = string.Empty;
					xIconaSx+=(timer-100)*2;
					xCommento+=(timer-100)*2;
					xIconaDx-=(timer-100)*2;
					wCommento-=(timer-100)*4;
				} else {
					yCommento=dimIcona=0;
					msgShow =false;
					msgAttacchi = string.Empty;
					timer = 0;
				}
			}
		}
	}
	
	void OnGUI()
	{

		sysScript.sysGui.GuiEnabling();
		// Recomputed on every GUI call so the layout follows screen size; most fonts are 4.17% of
		// the height.
		percHeight=Screen.height*0.01f;
		percWidth=Screen.width*0.01f;
		GUI.skin = space;
		GUI.skin.label.fontSize =  Mathf.FloorToInt(percHeight*4.17f);
		GUI.skin.button.fontSize =  Mathf.FloorToInt(percHeight*4.17f);
		GUI.skin.textField.fontSize =  Mathf.FloorToInt(percHeight*3.5f);

		for (int i=0; i< GUI.skin.customStyles.Length; i++){
			GUI.skin.customStyles[i].fontSize =  Mathf.FloorToInt(percHeight*4.17f);
		
		}

		// Top bar is 8% of the screen height with elements at 80% of that; the names sit in
		// 35%-wide columns at each edge.
		float panelHeight = 8*percHeight;
		float panelStart = 0 ;
		float dimElementi = panelHeight * 0.8f;
		float larghezza35 = 35 * percWidth;
		float partIcone = (panelHeight-dimElementi)*0.5f;
		float menuBtnX =  ((100f * percWidth)-dimElementi) * 0.5f;

		GUI.skin.customStyles[42].fontSize =  Mathf.FloorToInt(panelHeight*0.4f);
		GUI.Label( new Rect(0, panelStart + partIcone, larghezza35 , dimElementi), myName, GUI.skin.customStyles[42]);
		if (gm.multiplayerActive)
			GUI.Label( new Rect((100f * percWidth) - larghezza35	, panelStart + partIcone,larghezza35, dimElementi), gmlp.nomeNemico, GUI.skin.customStyles[42]);
		else
			GUI.Label( new Rect((100f * percWidth) - larghezza35	, panelStart + partIcone,larghezza35, dimElementi), "CPU", GUI.skin.customStyles[42]);
		Rect statoDx = new Rect(larghezza35, panelStart + partIcone , dimElementi, dimElementi);
		Rect statoSx = new Rect( (100f * percWidth) - larghezza35 -  dimElementi, panelStart + partIcone , dimElementi, dimElementi);
		if (gm.toccaAme){
			GUI.Label(statoDx, "", GUI.skin.customStyles[31]);
			GUI.Label(statoSx, "", GUI.skin.customStyles[25]);
		} else {
			GUI.Label(statoDx, "", GUI.skin.customStyles[26]);
			GUI.Label(statoSx, "", GUI.skin.customStyles[30]);
		}

		GUI.skin.customStyles[10].contentOffset = new Vector2(0,dimElementi*0.6f);
		GUI.skin.customStyles[10].fontSize =  Mathf.FloorToInt(percHeight*2.5f);

		Rect menuBtn = new Rect(menuBtnX, panelStart + partIcone , dimElementi, dimElementi);

		// The background spins at 20 degrees per second around the button center; restoring the
		// saved matrix keeps later controls unrotated.
		Matrix4x4 matrixStorage = GUI.matrix;
		GUIUtility.RotateAroundPivot(ang, menuBtn.center); 
		GUI.DrawTexture(menuBtn, fondoBtn);
		ang += 20 * Time.deltaTime;
		GUIUtility.RotateAroundPivot(0, Vector2.zero); 
		GUI.matrix = matrixStorage;

		// In single player the button is disabled after one click, so the Uscita coroutine starts
		// only once.
		if (!spegniBottone && GUI.Button(menuBtn, sysScript.langScript.Translate("back").ToUpper(), GUI.skin.customStyles[10] )){
			if (!gm.multiplayerActive){
				spegniBottone = true;
				StartCoroutine(gameControllerSingle.Uscita());
			} else {
				sysScript.sysGui.LoadScene("Start");
			}
		}

		//se stiamo posizionando le navi
		if (gm.spostamento){
			if (!gmlp.iniziaPartita ){
				GUI.Label(new Rect( (percWidth) *6 ,  (percHeight) *75, (percWidth) *95,  (percHeight) *10), tips[0], GUI.skin.customStyles[44]);
				GUI.Label( new Rect( (percWidth) *6 ,  (percHeight) *78, (percWidth) *95,  (percHeight) *10), tips[1], GUI.skin.customStyles[44]);
			}
			float w = 96* percWidth;// Abbiamo un rettangolo con larghezza del max del telefono ed altezza di 12%
			float h = 12 * (percHeight);
			float posX = ((100f* percWidth) - w)*0.5f;
			float posY = (100f* (percHeight)) - h;

			// Fixed pixel padding inside the window; each button is 40% of the inner width, with
			// start at the left edge and random at the right.
			float bufW = 18f;
			float bufH = 26f;

			float BtnLarg = (w - (2f *bufW))* 0.4f ;
			Rect startRect = new Rect(0,0, BtnLarg, h- (2 *bufH));
			Rect resetRect = new Rect((w - (2f *bufW) - BtnLarg)*0.5f   ,0   , BtnLarg, h- (2 *bufH));
			Rect randomRect = new Rect((w - (2f *bufW) - BtnLarg)   ,0   , BtnLarg, h- (2 *bufH));
			//Disegna il rettangolo padre
			GUI.BeginGroup(new Rect( posX , posY, w, h), "", GUI.skin.window);

			//Trasliamo tutto nel padre
			GUI.BeginGroup(new Rect(bufW, bufH , w-(2 * bufW), h-(2 * bufH)), ""); 
				if (GUI.Button( startRect, sysScript.langScript.Translate("start"))){
					if (gm.multiplayerActive)
						gmlp.iniziaPartita =true;
					else
						gameControllerSingle.iniziaPartita = true;
				}
				// Since primorand starts false, ships are placed at random on the first placement
				// frame without a click; the button is evaluated first, so it is still drawn.
				if  ( GUI.Button(randomRect, sysScript.langScript.Translate("random")) || primorand == false){
					ps.PosizionaACaso(false);
					primorand = true;
				}
			GUI.EndGroup();
			GUI.EndGroup();

		} else {
			//elementipercentuali
			float altezzaBarra = 10 * percHeight;
			// The bottom bar is 10% of the height and full width, so partenza is zero; coin gives
			// a third of the width to the weapon name.
			float totalPanel = 100 * percWidth ;
			float partenza = ((100 * percWidth) - totalPanel) *0.5f;

			float coin = totalPanel  * 0.33f ;
			GUI.skin.customStyles[28].contentOffset = new Vector2(altezzaBarra , 0);
			GUI.skin.customStyles[27].fontSize =  Mathf.CeilToInt(altezzaBarra * 0.55f);
			GUI.skin.customStyles[15].contentOffset = new Vector2(-altezzaBarra * 0.5f , 0);
			GUI.skin.customStyles[15].fontSize =  Mathf.CeilToInt(altezzaBarra * 0.3f);

			// Uses the animated percent values from Update; icon heights use percWidth, which
			// keeps them square.
			if (msgShow){
				GUI.skin.customStyles[46].fontSize =  Mathf.FloorToInt(percHeight*3f);
				GUI.Label(new Rect((xIconaSx)*(percWidth), (yCommento)*(percHeight) , (dimIcona)*(percWidth) ,  (dimIcona)*(percWidth) ), "" , GUI.skin.customStyles[45]);
				GUI.Label(new Rect((xCommento)*(percWidth), (yCommento)*(percHeight) , wCommento*(percWidth) ,  (dimIcona)*(percWidth) ), msgAttacchi , GUI.skin.customStyles[46]);
				GUI.Label(new Rect((xIconaDx)*(percWidth), (yCommento)*(percHeight) , (dimIcona)*(percWidth) ,  (dimIcona)*(percWidth) ), "" , GUI.skin.customStyles[47]);
			}

			GUI.BeginGroup(new Rect (partenza, (100f* percHeight) - altezzaBarra - (1f * percHeight), totalPanel, altezzaBarra), "", GUI.skin.customStyles[42]);
			if (gm.multiplayerActive){
				// Opens the purchase window centered at 80% of the screen, unless a popup is open.
				if (GUI.Button(new Rect(percWidth, 0, altezzaBarra, altezzaBarra), gmlp.money.ToString(),GUI.skin.customStyles[28]) && !sysScript.sysGui.popup){
					float wIAP = (Screen.width*0.8f), hIAP = (Screen.height*0.8f), posXIAP = (Screen.width-wIAP)*0.5f, posYIAP =(Screen.height-hIAP)*0.5f;
					iapScript.OpenIAP(new Rect(posXIAP, posYIAP, wIAP, hIAP), true);
				}
			}

			if (gm.toccaAme){

				// Example with four textures: half is 2, so an unarmed weapon 1 uses armaTxt[3]
				// and an armed one uses armaTxt[1].
				if (!coloreBianco)
					GUI.skin.customStyles[21+ chosenWeapon].normal.background = armaTxt[chosenWeapon +  Mathf.RoundToInt(armaTxt.Length*0.5f)];
				else 
					GUI.skin.customStyles[21+ chosenWeapon].normal.background = armaTxt[chosenWeapon];

				//elementipercentuali
				rectArma = new Rect( totalPanel- altezzaBarra*1.5f, 0, altezzaBarra * 1.5f, altezzaBarra);
				// rectArma, just set, is relative to the bottom bar group and is what Update
				// hit-tests; the icon fills 80% of it.
				GUI.Button(new Rect(rectArma.x + (altezzaBarra*0.1f), rectArma.y  + (altezzaBarra*0.1f), altezzaBarra*0.8f	, altezzaBarra*0.8f), "", GUI.skin.customStyles[21 + chosenWeapon]);
				GUI.Button(new Rect(totalPanel- (altezzaBarra*0.5f), (altezzaBarra*0.25f)	, altezzaBarra*0.5f, altezzaBarra*0.5f), "", GUI.skin.customStyles[25]);
				GUI.Label(new Rect ( totalPanel- coin - rectArma.width, 0, coin, altezzaBarra*0.5f), weaponName[chosenWeapon] + " ",GUI.skin.customStyles[27]);
				if (gm.multiplayerActive)
					GUI.Label(new Rect ( totalPanel- rectArma.width - altezzaBarra* 0.5f, altezzaBarra*0.5f, altezzaBarra*0.5f, altezzaBarra*0.5f), weaponPrezzo[chosenWeapon].ToString(),GUI.skin.customStyles[15]);
			}
			GUI.EndGroup();
		}


		
	}
	/// <summary>
	/// Starts the comment animation. 0 cycles commenthit0 to commenthit4, with the sixth hit back
	/// at 0; 1 and 2 pick fixed texts; any other value shows the last chosen comment.
	/// </summary>
	public void MostraMessaggio(int msgScelto){
		msgShow = true;
		switch (msgScelto){
		case 0: 
			if (attacchi >4) attacchi = 0;
			commentoScelto = sysScript.langScript.Translate ("commenthit"+ attacchi);		
			attacchi++;
			break;
		case 1:
			commentoScelto = sysScript.langScript.Translate ("shootdown");
			break;
		case 2: commentoScelto = sysScript.langScript.Translate ("battleTip0");
			break;
		}
	}
	//dopo aver segnato se è stato premuto un arma la controlla
	private void ControlloArmi(){
		// All flags are cleared first, so a failed activation leaves no weapon armed.
		gm.meteor = false;
		gm.abbomba = false;
		gm.radar = false;
		// A rightward drag over 2% of the width (20 px on a 1000 px screen) cycles 0→1→0 and tries
		// to arm the new weapon; a tap or a leftward drag toggles the current one.
		if (checkMove > percWidth*2){
			chosenWeapon++;
			if (chosenWeapon > 1){
				chosenWeapon = 0;
			}
			coloreBianco = SwitchWeapon();
		} else {
			if (coloreBianco == false) coloreBianco = SwitchWeapon();
			else if (coloreBianco == true) coloreBianco = false;
		}
		checkMove=0;
		weaponTouch = false;
	}
	//switch per il passaggio di arma
	bool SwitchWeapon(){
		// Single player always arms; multiplayer asks gmlp.PuoiUsareArma, and radar also needs
		// radarUsato false. Returning false means nothing was armed.
		switch(chosenWeapon){
		case 0: if(!gm.multiplayerActive)
				{UsaRadar();
					return true;}
				else {
					if (gmlp.PuoiUsareArma("Radar") && radarUsato == false)
					{
						UsaRadar();
						return true;
					}
				} break;
		case 1:
			if(!gm.multiplayerActive)
			{UsaMeteor();
				return true;}
			else {
				if (gmlp.PuoiUsareArma("Meteor"))
				{
					UsaMeteor();
					return true;
				}
			} 
			break;
		}
		return false;
	}

	/// <summary>
	/// Each setter raises one flag and lowers the other two, so at most one weapon mode is set.
	/// </summary>
	void UsaRadar(){
		gm.radar =true;
		gm.abbomba = false;
		gm.meteor = false;
	}
	void UsaMeteor(){
		gm.meteor = true;
		gm.abbomba =false;
		gm.radar = false;
	}
}
