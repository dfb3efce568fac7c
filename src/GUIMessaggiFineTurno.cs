using UnityEngine;
using System.Collections;

public class GUIMessaggiFineTurno : MonoBehaviour {

	public GUISkin skinBattle;
	public Texture2D blue, azure, black;
	public Color alphaAjax;
	private GameController gm;
	private GameControllerLogicaPartita gml;
	private GameControllerSingle gameControlloreSingle;

	private Rect gruppoPopUp, posBg, posTitle, posBarraPiena, posMessaggio, posButton;

	public float incBarra;

	private float percWidth, percHeight, maxWidth, percWBg, percHBg, titleW, titleH, dimButton;

	private int maxPuntiLivello, mieiPuntiLivello, livello;

	private string messaggio, titolo;

	private SystemaScript sysScript;


	void Awake() {

		sysScript = GameObject.Find("zSystem").GetComponent<SystemaScript>();

		//recupero gli script
		gml = GetComponent<GameControllerLogicaPartita>();
		gm = GetComponent<GameController>();
		gameControlloreSingle = GetComponent<GameControllerSingle>();

		percWidth = Screen.width*0.01f;
		percHeight = Screen.height * 0.01f;

		// Square popup, 40% of screen height on a side, centred. OnGUI rebuilds it every frame, so
		// a resize is followed.
		gruppoPopUp = new Rect((Screen.width - 40 * percHeight) * 0.5f, (Screen.height - 40 * percHeight) * 0.5f, 40 * percHeight, 40 * percHeight);
		posBg = new Rect(0,0, 40 * percHeight ,40 * percHeight);
		percWBg = posBg.width * 0.01f;
		percHBg = posBg.height * 0.01f;
		titleW = posBg.width*0.5f;
		titleH = posBg.height*0.25f;
		dimButton = gruppoPopUp.width*0.2f;

		maxWidth = gruppoPopUp.width*0.78f;

		posTitle = new Rect((posBg.width - titleW) * 0.5f, 0, titleW, titleH);
		posMessaggio = new Rect(posBg.width - 100*percWBg, posBg.height - 150*percHBg, 100*percWBg, 150*percHBg);
		posButton = new Rect((gruppoPopUp.width-dimButton) * 0.5f, gruppoPopUp.width*0.6f, dimButton, dimButton);
		posBarraPiena = new Rect(gruppoPopUp.width * 0.1f, gruppoPopUp.width*0.3f, gruppoPopUp.width * 0.8f, gruppoPopUp.width*0.2f);
		// No layout pass is needed, because every control below uses a fixed Rect.
		useGUILayout = false;
	}

	void OnEnable(){
		//recupero i valori relativi a NUOVO livello e a VECCHIO livello
		if(gm.multiplayerActive)
		{
			//ottengo il valore minimo di punti per raggiungere il prossimo livello
			maxPuntiLivello = gml.MaxPuntiLivello();

			//mi faccio ritornare i miei punti esperienza totali
			mieiPuntiLivello = gml.exp;

			//livello attuale
			livello = gml.level;

			//lancio coroutine
			StartCoroutine(BarraCresci());
		}
	}

	void OnGUI() {
		//modifico i titoli anche in base al risultato del gioco
		if(gm.multiplayerActive)
		{
			if(gml.popupFineTurno)
			{
				titolo = sysScript.langScript.Translate("gameover");
				messaggio = sysScript.langScript.Translate("win");
			} else {
				titolo = sysScript.langScript.Translate("turnend");
				messaggio = sysScript.langScript.Translate("notyourturn");
			}
		} else {
			titolo = sysScript.langScript.Translate("gameover");
			messaggio = sysScript.langScript.Translate("lose");
			// Defaults to the lose message unless Vittoria reports a win.
			if(gm.Vittoria()) messaggio = sysScript.langScript.Translate("win");
		}

		//ridefinisco dimensioni struttura con dimensioni 
		percWidth = Screen.width*0.01f;
		percHeight = Screen.height * 0.01f;
		gruppoPopUp = new Rect((Screen.width - 40 * percHeight) * 0.5f, (Screen.height - 40 * percHeight) * 0.5f, 40 * percHeight, 40 * percHeight);
		float customWidth = gruppoPopUp.width - 36;
		float customHeight = gruppoPopUp.height - 52;
		float customX = (gruppoPopUp.width - customWidth) * 0.5f;
		float customY = (gruppoPopUp.height - customHeight) * 0.5f;
		posBg = new Rect(customX, customY, customWidth, customHeight);
		float rowH = posBg.height * 0.2f;

		percWBg = posBg.width * 0.01f;
		percHBg = posBg.height * 0.01f;
		titleW = posBg.width*0.5f;
		titleH = posBg.height*0.25f;
		dimButton = posBg.width*0.3f;

		posTitle = new Rect(0, 0, posBg.width, rowH);
		posMessaggio = new Rect(0, rowH, posBg.width, rowH);
		posButton = new Rect((posBg.width-dimButton) * 0.5f, posBg.height - rowH , dimButton, rowH);
		posBarraPiena = new Rect(0, (posBg.height - rowH) * 0.5f, posBg.width,rowH);


		GUI.skin = skinBattle;
		// Style indices refer to positions in skinBattle. The message font scales to 4% of screen
		// height.
		GUI.skin.customStyles[43].fontSize = Mathf.CeilToInt (4*percHeight);


		// Restoring the colour keeps the alphaAjax tint on the backdrop only.
		Color oldColor = GUI.color;
		GUI.color = alphaAjax;
		GUI.DrawTexture(new Rect((Screen.width - Screen.height) * 0.5f, 0, Screen.height, Screen.height), black);
		GUI.color = oldColor;
		GUI.BeginGroup(gruppoPopUp, GUI.skin.window); // INIZIA STRUTTURA TUTTO PO UP
		GUI.BeginGroup(posBg);
		GUI.Label(posTitle, titolo, GUI.skin.customStyles[42]);
		GUI.Label(posMessaggio, messaggio, GUI.skin.customStyles[43]);
		if(gm.multiplayerActive) //mostro solo ed esclusivamente se sono multiplayer
		{
			GUI.Label(posBarraPiena, string.Empty, GUI.skin.customStyles[16]);	
			// incBarra is read as a percentage of the bar width.
			GUI.Label(new Rect(posBarraPiena.x, posBarraPiena.y,posBarraPiena.width * (incBarra*0.01f), posBarraPiena.height), string.Empty, GUI.skin.customStyles[17]);
			GUI.Label(posBarraPiena, livello.ToString());
		}

		if (GUI.Button(posButton, sysScript.langScript.Translate("ok"))) { //Bottone per tornare al menu principale
			MasterAudio.FireCustomEvent("ClickMenu");
			gm.SceneStart();
		}
		GUI.EndGroup();
		GUI.EndGroup();
	}


	/// <summary>
	/// Needs maxPuntiLivello above zero, as the integer division throws otherwise. The percentage
	/// is truncated before it reaches the float: 134 * 100 / 100 gives 134, and 99 * 100 / 150
	/// gives 66.
	/// </summary>
	IEnumerator BarraCresci()
	{

		//recupero percentuale in base ai punti ottenuti sul massimo
		float stopper = (mieiPuntiLivello * 100) / maxPuntiLivello;
		/* ESEMPIO: 
		 *  punti prima di questo match = 74
		 *  punti ipoteticamente ottenuti in questo match = 60
		 *  nuovi punti = 134
		 *  mieiPuntiLivello =134
		 *  maxPuntiLivello = 100
		 *  stopper = 134
		 */

		//gestisco il resto restituito
		int resto = 0;
		if(stopper > 100)
		{
			//prendo il resto della divisione rispetto a centro
			resto = Mathf.CeilToInt(stopper) % 100; 
			/* ESEMPIO
			 * resto = 34
			 */
		}


		// The first 50 steps of 2 fill the bar from 0 to 100. Past 100 the level goes up once,
		// whatever the overflow, and then it climbs again toward the remainder. With stopper 134,
		// resto is 34: the bar fills, resets, then stops at 36.
		int iter = 50 + resto;
		for(int i = 0; i < iter; i++)
		{
			//guardo se posso troppare
			if(i == 50)
			{
				//azzero la barra, perche il prossimo ciclo riguarda il resto
				incBarra = 0;
				stopper = resto;
				// Only the displayed level changes here.
				livello++;
			}

			// With stopper at or below 100 the loop breaks at the first value above it, so 74 ends
			// at 76 before step 50 is reached.
			if(stopper >= incBarra)
			{
				//suonafischio
				MasterAudio.FireCustomEvent("Bombarda");

				// Each step waits 0.02 s, so a full bar takes about one second.
				yield return new WaitForSeconds(0.02f);
				incBarra += 2f;
			} else {
				break;
			}
		}	

	}


}
