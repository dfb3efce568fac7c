/*
 * Runs a single-player match against a computer opponent that shoots at the player's grid. Start
 * either places both fleets at random for a new game or rebuilds a saved game from stored matrices
 * and the last-hit cell. After the player attacks, AttaccoFinito starts the AI coroutine, which
 * keeps firing while it hits and hands the turn back on a miss. Targeting reads this class's copy
 * of the player's grid, in which "0" is untouched water, "1" a miss, lowercase codes unhit ship
 * cells and uppercase codes hit ones. Uscita waits for the player's turn and then serializes both
 * grids into preferences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameControllerSingle : MonoBehaviour
{
	/// <summary>
	/// Two-digit row-column strings, such as "37" for row 3 and column 7, of the cells the AI has
	/// not yet fired at; the AI picks moves by index into this list.
	/// </summary>
	private List<string> posLibere 		= new List<string>();
	/// <summary>
	/// Neighbours of a hit that are still open to fire at; used only when mosseAdiacenti is empty.
	/// </summary>
	private List<string> mossePossibili = new List<string>();
	/// <summary>
	/// Open cells that extend a line of two or more hits; these are preferred over mossePossibili.
	/// </summary>
	private List<string> mosseAdiacenti = new List<string>();

	private GameController gm;
	private SystemaScript sys;
	private PosizionaNavi ps;

	private string[,] myMatrix;
	private string[,] matrixEnemy;
	private string ultimoColpo;

	/// <summary>
	/// Set once victory has run, so Update does not fire the victory event again on later frames.
	/// </summary>
	private bool finePartita;

	public bool iniziaPartita;

	/// <summary>
	/// The opponent only gets a turn if the player's attack did not already win.
	/// </summary>
	public void AttaccoFinito(){
		gm.toccaAme = false;
		if(!gm.Vittoria())
			StartCoroutine(this.AI());
	}

	private void Start(){
		gm 		= GetComponent<GameController>();
		ps 		= GetComponent<PosizionaNavi>();
		sys 	= gm.sysScript;

		myMatrix    = new string[10,10];
		matrixEnemy = new string[10,10];

		InizializzaMatriceAI();

		finePartita = false;
		iniziaPartita = false;
		ultimoColpo = string.Empty;

		// When "new" is false, a saved game is restored; MostraStatoPartita also disables the
		// player's colliders and gives the player the first turn.
		if (sys.ppScript.GetBool("new",false)){
			PosizioneRandomNemico();
		} else {
			MostraStatoPartita();
		}

		// From here on this class and the GameController share the same grid arrays, so marks
		// written by the AI are visible to gm.
		myMatrix    = gm.matrixPos;
		matrixEnemy = gm.matrixEnemy;
	}

	private void Update(){
		if (iniziaPartita)
		{
			PrimaMossa();
		}

		gm.FunzioneGenerale();

		if (gm.Vittoria() && !finePartita)
		{
			EseguiVittoria();
		}
	}

	/// <summary>
	/// Defeat comes once the player's grid has taken 19 hits, counted by the AI in colpiRicevuti.
	/// </summary>
	private bool Sconfitta()
	{
		return gm.colpiRicevuti >= 19;
	}

	private void EseguiVittoria()
	{
		AzzeraSalvataggioPartita();

		gm.toccaAme = false;
		finePartita = true;

		gm.msgFineTurno.enabled = true;

        MasterAudio.FireCustomEvent("VITTORIA");
	}

	private void EseguiSconfitta()
	{
		AzzeraSalvataggioPartita();

		gm.msgFineTurno.enabled = true;
        
        MasterAudio.FireCustomEvent("SCONFITTA");
	}

	/// <summary>
	/// Marks the next launch as a new game and stores an empty save: 100 zeros, a '-', then 100
	/// more zeros.
	/// </summary>
	private void AzzeraSalvataggioPartita(){
		sys.ppScript.SetBool("new", true, false, false);
        sys.ppScript.SetString("ultimoColpo", string.Empty, false, false);

        string msg = string.Empty;

		for (int i = 0; i< 10; i++ ) {
			for (int j = 0; j < 10; j++) {
				msg += "0";
			}
		}

		msg += '-';

		for (int i = 0; i < 10; i++) {
			for (int j = 0; j < 10; j++) {
				msg += "0";
			}
		}

		sys.ppScript.SetString("msgSingle", msg, true, false);
	}

	private void PosizioneRandomNemico(){
		ps.PosizionaACaso(true);
		ps.PosizionaACaso(false);
	}

	/// <summary>
	/// Loads both grids from RecuperoInformazioni, lets gm translate and redraw them, then rebuilds
	/// the AI's state. RecuperoMatriceAI and AssegnaPosizioniNavi read the grid assigned here,
	/// which is the one loaded before translation.
	/// </summary>
	private void MostraStatoPartita()
	{
		OnColliderNemicoOffMyCollider();
		myMatrix    = RecuperoInformazioni.partitaCorrente.GetMyMatrix();
		matrixEnemy = RecuperoInformazioni.partitaCorrente.GetMatrixEnemy();

		gm.matrixPos = gm.Traduci(myMatrix,false,false);
		gm.matrixEnemy = gm.Traduci(matrixEnemy,false,true);

		gm.RiposizionaNavi(gm.matrixPos,false);
		gm.RiposizionaNavi(gm.matrixEnemy,true);

		gm.AzioneInizialeColpi();
		gm.AzioneInizialeColpiNemico();
		gm.AzioneInizialeCollider(null);
		gm.toccaAme = true;

		gm.spostamento = false;

		ultimoColpo = sys.ppScript.GetString("ultimoColpo",false);

		// An empty ultimoColpo means the AI was not following a hit when the game was saved.
		if (ultimoColpo.Length > 0)
			TrovaUltimaNaveColpita();

		RecuperoMatriceAI();
		AssegnaPosizioniNavi();

		RecuperoInformazioni.ResetPartita();
	}

	/// <summary>
	/// false disables every collider on the player's grid. true enables only cells whose renderer
	/// is hidden, so cells already showing a marker stay unclickable.
	/// </summary>
	private void OnOffMyCollider(bool onoff)
	{

		for (int i = 0; i< 10; i++ ) {
			for (int j = 0; j < 10; j++) {
				if (!onoff){
					gm.colliderMatrix[i][j].collider.enabled = onoff;
				}else {
					if (gm.colliderMatrix[i][j].renderer.enabled){
						gm.colliderMatrix[i][j].collider.enabled = false;
					} else {
						gm.colliderMatrix[i][j].collider.enabled = true;
					}
				}

			}
		}
	}

	/// <summary>
	/// Runs once, when another component sets iniziaPartita after ships are placed; clearing the
	/// flag stops Update from running it again.
	/// </summary>
	private void PrimaMossa()
	{
		gm.RiposizionaNavi(matrixEnemy,true);
        AssegnaPosizioniNavi();
        iniziaPartita = false;
        gm.spostamento = false;
        gm.toccaAme = true;
        OnColliderNemicoOffMyCollider();
        // Saving "new" as false makes a later launch restore this game instead of starting over.
        sys.ppScript.SetBool("new", false, true, false);
	}

	private void OnColliderNemicoOffMyCollider()
	{
		gm.OnOffColliderEnemy(true);
		OnOffMyCollider(false);
	}

	private void InizializzaMatriceAI(){
		for (int i = 0; i < 100; i++) {
			posLibere.Add(i.ToString().PadLeft(2,'0'));
		}
	}

	/// <summary>
	/// A cell stays free when it is "0" or a lowercase unhit ship code; "1" is excluded because it
	/// is lowercase too. Row 4, column 0 becomes "40", the same format InizializzaMatriceAI makes
	/// with PadLeft.
	/// </summary>
	private void RecuperoMatriceAI(){
		posLibere.Clear();

		for(int i = 0; i< 10;i++){
			for(int j = 0; j< 10;j++){
				if (myMatrix[i,j] == "0" 
				|| (myMatrix[i,j] == myMatrix[i,j].ToLower() && myMatrix[i,j] != "1")){
					posLibere.Add(i.ToString() + j.ToString());
				}
			}
		}
	}

	/// <summary>
	/// Each pass fires one shot. A hit records ultimoColpo, so the next pass targets around it, and
	/// the loop goes on; a miss or a defeat ends the turn.
	/// </summary>
	private IEnumerator AI(){
		OnOffMyCollider(true);
		int posScelta = 0;
		bool inCorso = true;

		while (inCorso) {
			// The random index is the default; it is replaced only while a hit ship is still being
			// hunted.
			posScelta = MossaCasuale();

			if (this.ultimoColpo.Length > 0){
				if (!gm.controllerUltimaNaveColpita.Affondata()){
					posScelta = DecisioneAI();
				}else {
					if (TrovaNaveColpitaENonAffondata()){
						posScelta = ScegliMossa();
					}
				}
			}

			int riga 	 = int.Parse(this.posLibere[posScelta][0].ToString());
			int colonna  = int.Parse(this.posLibere[posScelta][1].ToString());

			if (myMatrix[riga,colonna] == "0"){
				myMatrix[riga,colonna] = "1";
				inCorso = false;
			} else {
				// The ship's cell is updated before the code is uppercased, because
				// EliminaPosizioniNavi matches only the lowercase unhit codes.
				EliminaPosizioniNavi(riga,colonna);
				myMatrix[riga,colonna] = myMatrix[riga,colonna].ToUpper();
				this.ultimoColpo = posLibere[posScelta];
				gm.colpiRicevuti ++;
			}

			this.posLibere.Remove(posLibere[posScelta]);

			yield return new WaitForSeconds(2.5f);
			gm.RiceviAttacco(riga,colonna,"n");
			if (Sconfitta()){
				EseguiSconfitta();
				inCorso = false;
			}
		}

		// The player regains the turn, and the collider state is reset, unless the last shot was
		// the defeat.
		yield return new WaitForSeconds(2.5f);
		gm.toccaAme = true;
		if (Sconfitta()){
			gm.toccaAme = false;
		}else {
			OnOffMyCollider(false);
		}
	}

	private int DecisioneAI(){
		int riga = int.Parse(ultimoColpo[0].ToString());
		int colonna = int.Parse(ultimoColpo[1].ToString());

		CalcolaPossibilita(riga,colonna);

		return ScegliMossa();
	}

	/// <summary>
	/// Checks the four orthogonal neighbours of a hit, skipping any off the 0-9 board, and refills
	/// both candidate lists.
	/// </summary>
	private void CalcolaPossibilita(int riga,int colonna){
		this.mossePossibili.Clear();
		this.mosseAdiacenti.Clear();
		int riga_attuale = riga +1;
		int riga_sotto = riga -1;
		int col_sinistra = colonna -1;
		int col_destra = colonna +1;

		if (riga_attuale <= 9){
			VerificaAggiungiMossa(riga_attuale,colonna,true);
		}

		if (riga_sotto >= 0){
			VerificaAggiungiMossa(riga_sotto,colonna,true);
		}

		if (col_sinistra >= 0){
			VerificaAggiungiMossa(riga,col_sinistra,false);
		}

		if (col_destra <= 9){
			VerificaAggiungiMossa(riga,col_destra,false);
		}

	}

	/// <summary>
	/// -1 means both candidate lists were empty, so CasoLimite tries another hit ship before
	/// falling back to a random cell.
	/// </summary>
	private int ScegliMossa(){
		int scelta = ScegliMossaAdiacenteOPossibile();
		
		if (scelta!= -1) {
			return scelta;
		} else {
			return CasoLimite();
		}
	}

	private int CasoLimite(){
		if (!TrovaNaveColpitaENonAffondata()){
			return MossaCasuale();
		}
		
		int moss = ScegliMossaAdiacenteOPossibile();
		if (moss != -1){
			return moss;

		} else {
			return MossaCasuale();
		}
	}

	private int MossaCasuale(){
		return Random.Range(0,this.posLibere.Count);
	}

	/// <summary>
	/// Picks at random, first among line extensions, else among plain neighbours, and returns the
	/// index of the pick in posLibere, or -1 when there is nothing to pick.
	/// </summary>
	private int ScegliMossaAdiacenteOPossibile(){
		string mossa = string.Empty;
		if (this.mosseAdiacenti.Count > 0){
			mossa = mosseAdiacenti[Random.Range(0,mosseAdiacenti.Count)];
			return posLibere.FindIndex(valore => valore == mossa);
		} else if (this.mossePossibili.Count > 0){
			mossa = mossePossibili[Random.Range(0,mossePossibili.Count)];
			return posLibere.FindIndex(valore => valore == mossa);
		}

		return -1;
	}

	/// <summary>
	/// Restores which of the six ships owns the last hit cell from the uppercase two-character
	/// prefix of its code. Other prefixes leave the controller unchanged.
	/// </summary>
	private void TrovaUltimaNaveColpita(){
		int riga = int.Parse(ultimoColpo[0].ToString());
		int colonna = int.Parse(ultimoColpo[1].ToString());

		string naveAppartenenza = myMatrix[riga,colonna].Substring(0,2);
		
		switch (naveAppartenenza){
		case "1A":
			gm.controllerUltimaNaveColpita = gm.controllerMiaNave[0];
			break;
		case "1B":
			gm.controllerUltimaNaveColpita = gm.controllerMiaNave[1];
			break;
		case "2C":
			gm.controllerUltimaNaveColpita = gm.controllerMiaNave[2];
			break;
		case "2D":
			gm.controllerUltimaNaveColpita = gm.controllerMiaNave[3];
			break;
		case "3E":
			gm.controllerUltimaNaveColpita = gm.controllerMiaNave[4];
			break;
		case "4F":
			gm.controllerUltimaNaveColpita = gm.controllerMiaNave[5];
			break;
		} 
	}

	/// <summary>
	/// Finds the first ship that has hits but is not sunk, and the first hit cell of it that has
	/// candidate moves. That cell becomes ultimoColpo, and the candidate lists are left filled for
	/// it. With none found, hunting stops.
	/// </summary>
	private bool TrovaNaveColpitaENonAffondata(){

		for (int i = 0; i < gm.controllerMiaNave.Length; i++) {
			if(!gm.controllerMiaNave[i].Affondata() && gm.controllerMiaNave[i].pezziColpiti>0){

				foreach (var cella in gm.controllerMiaNave[i].celle) {
					if (cella.colpito){
						CalcolaPossibilita(cella.riga,cella.colonna);
						if (this.mosseAdiacenti.Count > 0 || this.mossePossibili.Count > 0){
							this.ultimoColpo = cella.riga.ToString() + cella.colonna.ToString();
							return true;
						}
					}
				}
			}
		}

		ultimoColpo = string.Empty;

		return false;

	}

	/// <summary>
	/// Walks up (ricercaInAlto) or down from a hit neighbour over further hit cells and stops at a
	/// miss or the board edge. The first free cell it meets is added as a line extension. Example:
	/// a hit at 3,4 with 4,4 also hit gives 5,4 upward and 2,4 downward, if both are free.
	/// </summary>
	private bool RicercaAdiacenzaRiga(int riga, int colonna, bool ricercaInAlto){
		bool cerca = true;
		bool riferimento = false;
		while (cerca) {
			cerca = false;

			riferimento = (riga - 1) >= 0;

			if (ricercaInAlto){
				riferimento = (riga + 1) <= 9;
			}

			if (riferimento) {
				if(ricercaInAlto) {
					riga = riga + 1;
				} else {
					riga = riga - 1;
				}
				if (!Acqua(riga,colonna)){
					cerca = true;
					if (Disponibile(riga,colonna)){
						return AggiuntaMossaAdiacente(riga,colonna);
					}
				}

			}
		}
		
		return false;

	}

	private bool RicercaAdiacenzaColonna(int riga, int colonna, bool ricercaSuperiore){
		bool cerca = true;

		bool riferimento = false;

		while (cerca) {
			cerca = false;

			riferimento = (colonna - 1) >= 0;

			if (ricercaSuperiore){
				riferimento = (colonna + 1) <= 9;
			} 

			if(riferimento){
				if (ricercaSuperiore) {
					colonna = colonna + 1;
				} else {
					colonna = colonna - 1;
				}

				if (!Acqua(riga,colonna)){
					cerca = true;
					if (Disponibile(riga,colonna)){
						return AggiuntaMossaAdiacente(riga,colonna);
					}
				}
			}

		}
		return false;
	}

	private bool VerificaAggiungiMossa(int rigaM, int colonnaM, bool isRiga){
		if(Colpito(rigaM,colonnaM)){
			if (isRiga){
				// The non-short-circuit | runs both directions, so both ends of a line can be
				// added.
				if (RicercaAdiacenzaRiga(rigaM,colonnaM,true) | RicercaAdiacenzaRiga(rigaM,colonnaM,false)){
					 return true;
				}
			} else {
				if (RicercaAdiacenzaColonna(rigaM,colonnaM,true) | RicercaAdiacenzaColonna(rigaM,colonnaM,false)){
					 return true;
				}
			}
		}

		// A neighbour that is itself unshot is added as a plain candidate.
		if (Disponibile(rigaM,colonnaM)){
			mossePossibili.Add(rigaM.ToString() + colonnaM.ToString());
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hit ship cells are multi-character codes in uppercase; "0" and "1" fail the length test.
	/// </summary>
	private bool Colpito(int riga, int colonna){
		return myMatrix[riga,colonna].Length > 1 
		&& myMatrix[riga,colonna] == myMatrix[riga,colonna].ToUpper();
	}

	private bool Disponibile(int riga, int colonna){
		return myMatrix[riga,colonna] == "0" 
		|| (myMatrix[riga,colonna] == myMatrix[riga,colonna].ToLower() && myMatrix[riga,colonna] != "1");
	}

	/// <summary>
	/// True only for a cell already fired at and missed.
	/// </summary>
	private bool Acqua(int riga, int colonna){
		return myMatrix[riga,colonna] == "1";
	}

	private bool AggiuntaMossaAdiacente(int riga, int colonna){
		mosseAdiacenti.Add(riga.ToString() + colonna.ToString());
		return true;
	}


	/// <summary>
	/// Fills each of the six ship controllers with its cells, flagged hit or unhit by the case of
	/// the code. Cells are added, never cleared, so each call appends again.
	/// </summary>
	private void AssegnaPosizioniNavi(){
		for (int i = 0; i < 10; i++) {
			for (int j = 0; j < 10;j++){

				if (myMatrix[i,j].Length > 1){			
					switch (this.myMatrix[i,j].Substring(0,2)){
					case "1a":
						gm.controllerMiaNave[0].celle.Add(new Cella(i,j,false));
						break;
					case "1b":
						gm.controllerMiaNave[1].celle.Add(new Cella(i,j,false));
						break;
					case "2c":
						gm.controllerMiaNave[2].celle.Add(new Cella(i,j,false));
						break;
					case "2d":
						gm.controllerMiaNave[3].celle.Add(new Cella(i,j,false));
						break;
					case "3e":
						gm.controllerMiaNave[4].celle.Add(new Cella(i,j,false));
						break;
					case "4f":
						gm.controllerMiaNave[5].celle.Add(new Cella(i,j,false));
						break;
					// COLPITE
					case "1A":
						gm.controllerMiaNave[0].celle.Add(new Cella(i,j,true));
						break;
					case "1B":
						gm.controllerMiaNave[1].celle.Add(new Cella(i,j,true));
						break;
					case "2C":
						gm.controllerMiaNave[2].celle.Add(new Cella(i,j,true));
						break;
					case "2D":
						gm.controllerMiaNave[3].celle.Add(new Cella(i,j,true));
						break;
					case "3E":
						gm.controllerMiaNave[4].celle.Add(new Cella(i,j,true));
						break;
					case "4F":
						gm.controllerMiaNave[5].celle.Add(new Cella(i,j,true));
						break;
					}
				}
			}
		}
	}

	private void EliminaPosizioniNavi(int riga,int colonna){
		switch (this.myMatrix[riga,colonna].Substring(0,2)){
		case "1a":
			EliminaPosizioneSingolaNave(0,riga,colonna);
			break;
		case "1b":
			EliminaPosizioneSingolaNave(1,riga,colonna);
			break;
		case "2c":
			EliminaPosizioneSingolaNave(2,riga,colonna);
			break;
		case "2d":
			EliminaPosizioneSingolaNave(3,riga,colonna);
			break;
		case "3e":
			EliminaPosizioneSingolaNave(4,riga,colonna);
			break;
		case "4f":
			EliminaPosizioneSingolaNave(5,riga,colonna);
			break;
		}
	}

	/// <summary>
	/// Passes an unhit Cella to Remove and adds a hit Cella for the same position.
	/// </summary>
	private void EliminaPosizioneSingolaNave(int i,int riga,int colonna){
		gm.controllerMiaNave[i].celle.Remove(new Cella(riga,colonna,false));
		gm.controllerMiaNave[i].celle.Add(new Cella(riga,colonna,true));
	}

	/// <summary>
	/// Writes both 10x10 grids row by row into one string, player grid first, separated by '-'.
	/// </summary>
	private string CreateMsg(){
		string msg = string.Empty;
		
		for (int i = 0; i < 10; i++) {
			for (int j = 0; j < 10 ; j++) {
				msg += myMatrix[i,j];
			}		
		}
		
		msg += '-';
		
		for (int i = 0; i < 10; i++) {
			for (int j = 0; j < 10;j++){
				msg += matrixEnemy[i,j];
			}
		}
		
		return msg;
	}

	private void SalvataggioPartita()
	{
		myMatrix = gm.Traduci(myMatrix,true,false);
		matrixEnemy = gm.Traduci(matrixEnemy,true,false);

        sys.ppScript.SetString("ultimoColpo", ultimoColpo, false, false);

		string msg = CreateMsg();

		sys.ppScript.SetString("msgSingle", msg, true, false);

		gm.SceneStart();
	}

    /// <summary>
    /// Saving waits until it is the player's turn, so it never runs while the AI coroutine is still
    /// firing.
    /// </summary>
    public IEnumerator Uscita()
    {
		while(!gm.toccaAme)
			yield return new WaitForEndOfFrame();

		SalvataggioPartita();
    }
}
