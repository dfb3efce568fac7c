using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random=UnityEngine.Random;

/// <summary>
/// In this script all the logic of game is described
/// </summary>
public class GameController : MonoBehaviour
{
	public GameObject prefabEsplosioneLaser;
	public GameObject prefabFumo;
    public Material acqua;
	public Material trovato;
    public Material colpito;
	public Nave[] controllerMiaNave;
    public Nave[] controllerNaveNemica;
    public GameObject radarObj;
    public GameObject tmpRadar;
    public GameObject croceY, croceX, croceYO, croceXO;
    public GameObject naveRipos;
    public Transform colliderTuoi, colliderAltro, laser, laserSparato, meteore, cameraPosNavi, cameraAttacco, cameraInAttesa;
    public RaycastHit hit;
    public GUIMessaggiFineTurno msgFineTurno;
    public SystemaScript sysScript;
    public Nave controllerUltimaNaveColpita;
	//each number of matrix match with id element
    //            0   1   2   3   4   5   6   7   8   9    dimX  
    //---------------------------------------------------------------
    //0          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //1          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //2          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //3 dimY     [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //4          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //5          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //6          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //7          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //8          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //9          [xx, xx, xx, xx, xx, xx, xx, xx, xx, xx]
    //---------------------------------------------------------------
    public GameObject[][] colliderMatrix = new GameObject[10][];
    public GameObject[][] colliderEnemy = new GameObject[10][];
    public GameObject[] shipPos = new GameObject[6];
	public string [,] matrixPos;
	public string [,] matrixEnemy;
	//the same of colliderMatrix
	public int[] idPosMatrix = new int[2];
    public bool toccaAme, meteor, abbomba, radar, spostamento,
                attaccando, stretto, suonoCroce, multiplayerActive, meteoreAttive, osservaMieNavi;
    public string nomeColl, colpi = string.Empty;
    public int colpiTot, colpiRicevuti, posizionate, rotazioni, foVAttacco, foVPosNavi, foVInAttesa, clickCol, clickRig;
    public float tempoTouchChangeView;
    public Transform[] shipFiglie = new Transform[6];
    //can rotate a ship, in fact using numbers 0-1-2-3 we can use these numbers to rotate 
    //the ship to 0 degrees, 90 degrees, 180 degrees and 270 degrees
    public int[] rotPossibili = new int[] { 0, 90, 180, 270 };
    private string alfabeto = "abcdef";
    private GameObject[] ships;
    private GameObject[] vertTua = new GameObject[9], vertSua = new GameObject[9], orizTua = new GameObject[9], orizSua = new GameObject[9];
    private GameObject[] shipNem = new GameObject[6];
    private GameObject[] posLaser = new GameObject[5];
    private GameObject[] explosionVert, explosionOriz;
	private GameObject[] esplosioneLaser = new GameObject[19];
	private GameObject[] arrayFumo = new GameObject[29];
    private GameObject colliderBase;
	private GameObject contenitoreEsplosioniLaser, contenitoreFumo;
    private Transform grigliaAltro;
    private Ray ray;
    private GUIBattaglia battleGui;
    private GameControllerLogicaPartita gmlp;
    private GameControllerMulti gameControllerMulti;
    private GameControllerSingle gameControllerSingle;
    private PosizionaNavi ps;
    private Quaternion[] oldRot = new Quaternion[6];
    private Quaternion[] newRot = new Quaternion[6];
    private Quaternion[] rotIniziali = new Quaternion[6];
    private Collider changeView;
    private float timer, timeTouchView;
	private float tempoLinee;
    private int randomIniziale, tmpI, contEsplosioneLaser, contFumo;
    private bool flagCache, usatoMeteor, usatoBomba;
    private bool coordinatePrese, affondata, messIniz;
    private Vector3[] oldPos = new Vector3[6];
    private int[] tmpInt = new int[9];
    private Transform[] arrayMeteor = new Transform[4];
    private Hashtable da3a1 = new Hashtable();
	private Hashtable da1a3 = new Hashtable();
    private List<Cella> celleMeteore = new List<Cella>();
    private GuiIAP iapScript;
    private Camera mainCam;

	/// <summary>
    /// Awake initialization
	/// </summary>
    void Awake()
    {
        // The attack animation counts frames, so its length depends on this rate.
        Application.targetFrameRate = 30;
		
        sysScript = GameObject.Find("zSystem").GetComponent<SystemaScript>();
        mainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
        battleGui = GameObject.Find("Main Camera").GetComponent<GUIBattaglia>();
        iapScript = GameObject.Find("zGameController").GetComponent<GuiIAP>();

        changeView = GameObject.Find("ChangeView").GetComponent<BoxCollider>();
        vertTua = GameObject.FindGameObjectsWithTag("VertTuoi");
		orizTua = GameObject.FindGameObjectsWithTag("OrizTuoi");
        vertSua = GameObject.FindGameObjectsWithTag("VertSuoi");
        orizSua = GameObject.FindGameObjectsWithTag("OrizSuoi");
        grigliaAltro = GameObject.Find("Griglia_avversario").transform;
		//container for laser explosions
        contenitoreEsplosioniLaser = GameObject.Find("EsplosioniLaserMiaMatrice");
        //container for fume explosions
		contenitoreFumo = GameObject.Find("ContenitoreFumo");
		//transform of colliders
        colliderAltro = transform.Find("ColliderAltro");
        colliderTuoi = transform.Find("ColliderTuoi");
        //prefab of collider and shot
        colliderBase = Resources.Load("ColliderBase/colliderB", typeof (GameObject)) as GameObject;
        laser = Resources.Load("Spari/RedLaser", typeof (Transform)) as Transform;
		meteore = Resources.Load("Spari/Meteor", typeof (Transform)) as Transform;
        //prefabs objects
        ships = Resources.LoadAll<GameObject>("Ships");
        explosionVert = Resources.LoadAll<GameObject>("esplosioni_vert");
        explosionOriz = Resources.LoadAll<GameObject>("esplosioni_oriz");
		gmlp = GetComponent<GameControllerLogicaPartita>();
        ps = GetComponent<PosizionaNavi>();
        gameControllerMulti = GetComponent<GameControllerMulti>();
        gameControllerSingle = GetComponent<GameControllerSingle>();
        msgFineTurno = GetComponent<GUIMessaggiFineTurno>();
		//initial camera setup
		mainCam.transform.position = cameraPosNavi.position;
        mainCam.fieldOfView = foVPosNavi;
        suonoCroce = true;
        spostamento = true;
		coordinatePrese = false;
		flagCache = false;
        msgFineTurno.enabled = false;
        osservaMieNavi = false;
        croceX.renderer.enabled = false;
        croceY.renderer.enabled = false;
        croceXO.renderer.enabled = false;
        croceYO.renderer.enabled = false;
        timeTouchView = 0;
        //names of my ships
        string[] shipNames = { "1a", "1b", "2c", "2d", "3e", "4f" };
		//my matrix with my preferences
        matrixPos = new string[10, 10];
		//matrix with enemy set preferences
        matrixEnemy = new string[10, 10];
		//setup ships controllers and matrix of battle
        controllerMiaNave = new Nave[shipPos.Length];
        controllerNaveNemica = new Nave[shipNem.Length];
        //initial state of enemy matrix equal to 0
        for (int i = 0; i < 10; ++i)
            for (int j = 0; j < 10; ++j)
                matrixEnemy[i, j] = "0";
        //setup explosions
        RiempiDa1a3();
        RiempiDa3a1();
        for (int i = 0; i < explosionVert.Length; i++)
        {
            // The pooled explosions replace the loaded prefabs in the same arrays and wait out of
            // sight at (1000,1000,1000). explosionOriz is indexed by explosionVert's length, so
            // both folders must hold the same number.
            explosionVert[i] = Instantiate(explosionVert[i], Vector3.one * 1000, Quaternion.identity) as GameObject;
            explosionOriz[i] = Instantiate(explosionOriz[i], Vector3.one * 1000, Quaternion.identity) as GameObject;
        }
        //setup ships and names
        for (int i = 0; i < shipNames.Length; i++)
        {
            //GameControllers ships for placement
            shipPos[i] = Instantiate(ships[i], Vector3.one * 1000, Quaternion.identity) as GameObject;
            // The name must equal the ship code prefix (e.g. "2c"), since ControlloAffondi and
            // AggiornaMatricePos find ships by name. Index i must also match the case order in
            // RiposizionaNavi (0 = "1a" ... 5 = "4f").
            shipPos[i].transform.name = shipNames[i];
            shipFiglie[i] = shipPos[i].transform.GetChild(0);
            //GameControllerLogicaPartita ships
            shipNem[i] = Instantiate(ships[i], Vector3.one * 1000, Quaternion.identity) as GameObject;
            shipNem[i].transform.name = shipNames[i];
            controllerMiaNave[i] = shipPos[i].GetComponent<Nave>();
            controllerNaveNemica[i] = shipNem[i].GetComponent<Nave>();
        }
        //deep setup of matrix
        for (int k = 0; k < 10; k++)
        {
            colliderMatrix[k] = new GameObject[10];
            colliderEnemy[k] = new GameObject[10];
        }
        for (int i = 0; i < tmpInt.Length; i++)
            tmpInt[i] = Random.Range(1, -1);
        //setup colliders
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                //creating my colliders
                colliderMatrix[i][j] = Instantiate(colliderBase, new Vector3(j, 0, 9 - i), Quaternion.identity) as GameObject;
                // i and j are below 10, so every name is exactly two digits, which SparaRaggio
                // parses back into row and column.
                String nome = i.ToString() + j.ToString();
                colliderMatrix[i][j].transform.name = nome;
                colliderMatrix[i][j].renderer.enabled = false;
                colliderMatrix[i][j].transform.parent = colliderTuoi;
                colliderMatrix[i][j].transform.localScale = Vector3.one;
                //now the enemy's colliders
                colliderEnemy[i][j] = Instantiate(colliderBase, Vector3.zero, Quaternion.identity) as GameObject;
                colliderEnemy[i][j].transform.name = nome;
                colliderEnemy[i][j].renderer.enabled = false;
                colliderEnemy[i][j].transform.parent = colliderAltro.GetChild(0);
                // The enemy board is upright: row 0 is at local y = 11 and rows go downward.
                colliderEnemy[i][j].transform.localPosition = new Vector3(j, 11 - i, 0);
            }
        }
		//set status of the enemy's collider box
        colliderAltro.localScale = new Vector3(grigliaAltro.localScale.x, grigliaAltro.localScale.y, 0.1f);
        colliderAltro.position = grigliaAltro.position;
		//setup of explosions
        contFumo = 0;
        contEsplosioneLaser = 0;
        for (int k = 0; k < esplosioneLaser.Length; k++)
        {
            esplosioneLaser[k] = Instantiate(prefabEsplosioneLaser,
                                Vector3.zero, Quaternion.identity) as GameObject;
            esplosioneLaser[k].particleSystem.Stop();
            esplosioneLaser[k].transform.parent = contenitoreEsplosioniLaser.transform;
            if(esplosioneLaser[k].collider != null)
				esplosioneLaser[k].collider.enabled = false;
        }
        //setup of smokes
        for (int k = 0; k < arrayFumo.Length; k++)
        {
            arrayFumo[k] = Instantiate(prefabFumo, Vector3.zero, Quaternion.identity) as GameObject;
            arrayFumo[k].particleSystem.Stop();
            arrayFumo[k].transform.parent = contenitoreFumo.transform;
			if(arrayFumo[k].collider != null)
            	arrayFumo[k].collider.enabled = false;
        }
        //setup laser's starting points 
        for (int k = 0; k < posLaser.Length; k++)
        {
            posLaser[k] = GameObject.Find("Pos" + k);
            posLaser[k].renderer.enabled = false;
        }
		//enemy ships model off
        for (int k = 0; k < shipNem.Length; k++)
            shipNem[k].GetComponentInChildren<Renderer>().enabled = false;
        // Exactly one of the single and multiplayer controllers is enabled, and gmlp runs only in
        // multiplayer.
        multiplayerActive = sysScript.ppScript.GetBool("multiplayer", false);
        gmlp.enabled = multiplayerActive;
        gameControllerMulti.enabled = multiplayerActive;
        gameControllerSingle.enabled = !multiplayerActive;
    }

    /// <summary>
    /// Start initialization
    /// </summary>
	void Start()
    {
		//if it's not a recovered tournament or a recovered Single Player game place the ships randomly
        if (!RecuperoInformazioni.recuperoPartita)
            ps.PosizionaACaso(false);
        // Multiplayer and new games start with enemy cells unclickable until
        // OnOffColliderEnemy(true).
        if (multiplayerActive || sysScript.ppScript.GetBool("new", false))
            OnOffColliderEnemy(false);
    }

    /// <summary>
    /// Cache the actual positions and rotations of my ships which will be used in some successive animations
    /// </summary>
    private void CachePosizioniRotazioniMieNavi()
    {
        for (int i = 0; i < shipFiglie.Length; i++)
        {
            oldPos[i] = shipFiglie[i].position;
            rotIniziali[i] = shipFiglie[i].rotation;
        }
    }

	/// <summary>
	/// Check If the Initial input is fullfilled
	/// </summary>
    private bool InputIniziale()
    {
        // All three input checks return false while a popup is open, so input never reaches the
        // board behind it.
        return ((((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)) && !sysScript.sysGui.popup));
    }

	/// <summary>
	/// Check If the Touchs in moving phase are fullfilled
	/// </summary>
    private bool InputInMovimento()
    {
        return ((((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) || Input.GetMouseButton(0)) && !sysScript.sysGui.popup));
    }

	/// <summary>
	/// Check If the final input is fullfilled
	/// </summary>
    private bool InputFinale()
    {
        return ((((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0)) && !sysScript.sysGui.popup));
    }

    /// <summary>
    /// React to input moved, which means that user wants to see his own ships
    /// </summary>
    private void InputMovedScegliDoveAttaccare()
    {
        if (SparaRaggio()) //raymodel hit changeView
            timeTouchView += Time.deltaTime;
        // Holding over the change-view collider adds up time. Once it reaches tempoTouchChangeView
        // the camera turns to my ships, and releasing resets it.
        if (timeTouchView >= tempoTouchChangeView)
            osservaMieNavi = true;
        MuoviCroce(clickCol, clickRig, true, true);
    }

    /// <summary>
    /// Hitted a square which gets attacked with a shot
    /// </summary>
    private void InputEndedScegliDoveAttaccare()
    {
        //variables initializations
        osservaMieNavi = false;
        timeTouchView = 0;
        MasterAudio.FireCustomEvent("SceltaQuadrato");
        MuoviCroce(0, 0, false, true);
        suonoCroce = true;
        ps.tocco = 0;
        // Cleared before SparaRaggio because that method leaves it unchanged when the ray hits
        // nothing.
        coordinatePrese = false;
        SparaRaggio();
		//what kind of weapon has user selected?
        if (meteor && !meteoreAttive && coordinatePrese)
		{
			AttaccoMeteor();
			meteor = false;
		}
        else if (abbomba && coordinatePrese)
        {
            if (multiplayerActive)
                gmlp.ArmaUsata("Bomba");//send to enemy which weapon he's using
            BombardaORadar(true); //make explode the bomb
            usatoBomba = true;
        }
        else if (!radar)
        {
            // The laser needs no parsed coordinate here; AnimazioniNaviInAttacco reads clickCol
            // and clickRig from the ray.
            if (hit.transform != null && hit.collider != changeView && !attaccando)
                attaccando = true;	//That means a laser can go 
        }
        else if (coordinatePrese)
        {
            if (multiplayerActive)
                gmlp.ArmaUsata("Radar"); //send to enemy which weapon he's using
            BombardaORadar(false); //turn on the radar
            //create the radar instance
            tmpRadar = Instantiate(radarObj, colliderEnemy[clickCol][clickRig].transform.position, Quaternion.identity) as GameObject;
            tmpRadar.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            radar = false;
        }
        coordinatePrese = false;
    }

    /// <summary>
    /// Compares vectors
    /// </summary>
    /// <param name="v1">vectors 1</param>
    /// <param name="v2">vectors 2</param>
    private bool VettoriUguali(Vector3 v1, Vector3 v2)
    {
        // Equals(object, object) calls Vector3.Equals, which compares components exactly, unlike
        // Vector3 ==, which allows a small tolerance.
        return Equals(v1, v2);
    }

    /// <summary>
    /// Inner Function of PosizionaMatrix()
    /// </summary>
    private void ContoPerU(int lung, int a, int b, int c, int d, int z, int x)
    {
        // idPosMatrix[0] is the row and [1] the column of part 0. a and b step along parts 1-3, z
        // and x offset them, and c and d place part 4.
        ChangeMatrixSingle(idPosMatrix[0], idPosMatrix[1], lung.ToString() + alfabeto[posizionate] + "0");
        for (int i = 0; i < 3; i++) ChangeMatrixSingle(idPosMatrix[0] + a * i + z, idPosMatrix[1] + i * b + x, lung.ToString() + alfabeto[posizionate] + (i + 1));
        ChangeMatrixSingle(idPosMatrix[0] + c, idPosMatrix[1] + d, lung.ToString() + alfabeto[posizionate] + "4");
    }

    /// <summary>
    /// Change the value of a matrix casella, like spacing a ship
    /// </summary>
    /// <param name="x">index x</param>
    /// <param name="y">index y</param>
    /// <param name="newValue">what new value</param>
    private void ChangeMatrixSingle(int x, int y, string newValue)
    {
        // An out-of-board or occupied cell is skipped and sets stretto. Cells already written for
        // the same ship stay written, and this method never clears stretto.
        if (x >= 0 && x < 10 && y >= 0 && y < 10 && matrixPos[x, y] == "0")
            matrixPos[x, y] = newValue; //collider rendered
        else stretto = true; //two collider are too close
    }

    /// <summary>
    /// Called when a ship is repositioned from its matrix
    /// </summary>
    /// <param name="x">riga</param>
    /// <param name="y">colonna</param>
    /// <param name="quale">quale cella</param>
    /// <param name="nome">nome della cella</param>
    /// <param name="lung">lunghezza della nave per sapere il fattore di spostamento</param>
    private void CercaAttorno(int x, int y, int quale, String nome, int lung, bool nemico)
    {
        Vector3 rot1, rot2, rot3, rot4;
        GameObject[] listaNavi;
        GameObject[][] collider;
        string[,] matrixGame;
        //check what kind of ship is: enemy or mine
        if (nemico)
        {
            listaNavi = shipNem;
            collider = colliderEnemy;
            matrixGame = matrixEnemy;
            //in this way we can change the rotation of the ships according to their type
            rot1 = new Vector3(270, 0, 0); rot2 = new Vector3(90, 180, 0); rot3 = new Vector3(0, 270, 90); rot4 = new Vector3(0, 90, 270);
        }
        else
        {
            listaNavi = shipPos;
            collider = colliderMatrix;
            matrixGame = matrixPos;
            //in this way we can change the rotation of the ships according to their type
            rot1 = Vector3.zero; rot2 = new Vector3(0, 180, 0); rot3 = new Vector3(0, 270, 0); rot4 = new Vector3(0, 90, 0);
        }
        listaNavi[quale].transform.position = collider[x][y].transform.position;
        if (!nemico)
            listaNavi[quale].transform.position = new Vector3(listaNavi[quale].transform.position.x, 0.2f, listaNavi[quale].transform.position.z);
        if (x + lung < 10 && matrixGame[x + lung, y].ToLower() == nome)
            listaNavi[quale].transform.localEulerAngles = rot4; //check the four squares
        else if (x - lung >= 0 && matrixGame[x - lung, y].ToLower() == nome)
            listaNavi[quale].transform.localEulerAngles = rot3;
        else if (y + lung < 10 && matrixGame[x, y + lung].ToLower() == nome)
            listaNavi[quale].transform.localEulerAngles = rot1;
        else if (y - lung >= 0 && matrixGame[x, y - lung].ToLower() == nome)
            listaNavi[quale].transform.localEulerAngles = rot2;
    }

    /// <summary>
    /// Handles the controll of the ships in the enemy's game matrix and if it's been sunk
    /// </summary>
    /// <param name="y">index of enemy's game matrix</param>
    /// <param name="x">index of enemy's game matrix</param>
    private void ControlloAffondi(int y, int x)
    {
        int numTarget = 0; //it's just a little counter
        //the first character of a ship cell is the size of the ship, the second one is the ship's letter
        int numObiettivo = int.Parse(matrixEnemy[y, x][0].ToString()) + 1;
        if (matrixEnemy[y, x].Length > 1)
        {
            //this string contains the name of the ship to search
            string tipoNave = matrixEnemy[y, x][0].ToString() + matrixEnemy[y, x][1].ToString().ToLower();
            string tipoAltro;
            //check every matrixEnemy cell looking for the ship To Find
            for (int i = 0; i < shipNem.Length; i++)
                if (tipoNave == shipNem[i].name)
                    naveRipos = shipNem[i];
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    // Only hit cells are counted. tipoAltro keeps the letter's case, so a
                    // lowercase "2c" never equals the uppercased ship name "2C".
                    if (matrixEnemy[i, j] != "0" && matrixEnemy[i, j] != "1")
                    {
                        tipoAltro = matrixEnemy[i, j][0].ToString() + matrixEnemy[i, j][1].ToString();
                        if (tipoAltro == naveRipos.name.ToUpper())
                            ++numTarget;
                    }
                }
            }
            affondata = false;
            //check ship's targets in matrix with its name
            if (numTarget >= numObiettivo)
            {
                affondata = true;
                //disable LogicGameController ship
                for (int i = 0; i < shipNem.Length; i++)
                    if (shipNem[i].name == naveRipos.name)
                    {
                        // A sunk enemy ship is revealed and drawn in black.
                        shipNem[i].GetComponentInChildren<Renderer>().enabled = true;
                        shipNem[i].GetComponentInChildren<Renderer>().material.color = Color.black;
                        controllerNaveNemica[i].AffondoForzato();
                    }
            }
        }
    }

    /// <summary>
    /// Inner function of AttaccoMeteor()
    /// </summary>
    private bool Disponibile(int riga, int colonna)
    {
        // && binds tighter than ||. A cell is free when it is "0", or when it is a ship cell still
        // in lowercase (not yet hit). "1" (water already shot) and uppercase hits are excluded.
        return (matrixEnemy[riga, colonna] == "0" || matrixEnemy[riga, colonna] == matrixEnemy[riga, colonna].ToLower() &&
                                                                            matrixEnemy[riga, colonna] != "1");
    }

    /// <summary>
    /// Check where can drop every meteor instance and then drop it
    /// </summary>
    private void AttaccoMeteor()
    {
        //Clear the list of cells (meteors)
        celleMeteore.Clear();
        for (int i = 0; i < 10; i++)
            for (int j = 0; j < 10; j++)
                if (Disponibile(i, j))
                    celleMeteore.Add(new Cella(i, j, false));
        // Four meteors each need a distinct free cell. With fewer than four free cells only the
        // popup opens and no weapon is spent.
        if (celleMeteore.Count > 3)
        {
            usatoMeteor = true;
            meteoreAttive = true;
            Cella cella = null;
            int riga, colonna;
            string target;
            //animation of the meteor to be dropped
            for (int i = 0; i < 4; i++)
            {
                // Removing the picked cell keeps the four targets distinct.
                cella = celleMeteore[Random.Range(0, celleMeteore.Count)];
                riga = cella.riga;
                colonna = cella.colonna;
                celleMeteore.Remove(cella);
                target = matrixEnemy[riga, colonna];
                arrayMeteor[i] = Instantiate(meteore, new Vector3(5 + i * 2, 10, -10), Quaternion.identity) as Transform;
                arrayMeteor[i].LookAt(colliderEnemy[riga][colonna].transform);
                arrayMeteor[i].rigidbody.AddForce(Vector3.forward * (5 + i));
                bool beccato = false;
                // beccato is passed on as VediColpi's miss flag, so true here means the target was
                // empty water.
                if (target == "0")
                    beccato = true;
                else ControlloAffondi(riga, colonna);
                // The hit is applied after the 2.1 s delay in AttesaMeteorite, not here.
                StartCoroutine(AttesaMeteorite(riga, colonna, beccato, i));
                // Each meteor appends "rc," (row digit, column digit) and the trailing "m" marks
                // the weapon, e.g. "34,07,51,99,m".
                colpi += riga.ToString() + colonna.ToString() + ",";
            }
            MasterAudio.FireCustomEvent("Meteoriti");
            colpi += "m";
            if (multiplayerActive)
            {
                gmlp.ArmaUsata("Meteor");
                StartCoroutine(gameControllerMulti.AttaccoFinito());
            }
            else gameControllerSingle.AttaccoFinito();
        }
        else sysScript.sysGui.OpenPopup(new GUIContent(sysScript.langScript.Translate("noSpaceMeteor")), null, null, null, string.Empty, new GUIContent(sysScript.langScript.Translate("ok")),null);
    }

    /// <summary>
    /// Called when Bomb, it shots a lot of collider at the same time
    /// </summary>
    private void BombardaORadar(bool bomba)
    {
        // Bounds of the 3x3 block around the clicked cell, clipped to the 10x10 board. At row 0,
        // column 0 only offsets 0..1 are used on each axis, giving 4 cells.
        int xM = -1, xm = 2, yM = -1, ym = 2;
        // clickCol holds the row and clickRig the column, as SparaRaggio parses them from the
        // collider name.
        int _x = clickRig;
        int _y = clickCol;
        // The else-if clips only one side per axis, which is enough because one cell can't touch
        // both edges of a 10-cell axis.
        if (_y - 1 < 0) xM = 0; else if (_y + 1 > 9) xm = 1;
        if (_x - 1 < 0) yM = 0; else if (_x + 1 > 9) ym = 1;
        int conta = 0;
        for (int i = xM; i < xm; i++)
            for (int j = yM; j < ym; j++)
            {
                if (bomba) //bomb is used
                {
                    colpi += (_y + i).ToString() + (_x + j).ToString() + ",";
                    ++conta;
                    // Cells of length 1 ("0" or "1") count as water, and any three-character ship
                    // code counts as a hit.
                    if (matrixEnemy[_y + i, _x + j].Length < 2)
                        VediColpi(_y + i, _x + j, true, "b");
                    else
                    {
                        VediColpi(_y + i, _x + j, false, "b");
                        ControlloAffondi(_y + i, _x + j);
                    }
                    MasterAudio.FireCustomEvent("Bombarda");
                }
                else if (matrixEnemy[_y + i, _x + j] != "0" && matrixEnemy[_y + i, _x + j] != "1" &&
                                                                matrixEnemy[_y + i, _x + j] != matrixEnemy[_y + i, _x + j].ToUpper()) //radar is used
                {
                    colliderEnemy[_y + i][_x + j].renderer.enabled = true;
                    colliderEnemy[_y + i][_x + j].renderer.material = trovato; //yeah it's on go!
                    // The turn is held until AspettaRadar turns toccaAme back on after 4 seconds.
                    toccaAme = false;
                    //this function check when radar must switch off
                    StartCoroutine(AspettaRadar(_y + i, _x + j));
                }
            }
        if (bomba)
        {
            abbomba = false;
            usatoBomba = true;
            //fill the rest of the 9 shots
            for (; conta < 9; conta++)
                colpi += "null,";
            //the bomb exploded
            explosionVert[3].transform.position = colliderEnemy[_y][_x].transform.position;
            explosionVert[3].transform.localEulerAngles = new Vector3(270, 0, 0);
            explosionVert[3].particleSystem.Play();
            colpi += "b";
            if (multiplayerActive) StartCoroutine(gameControllerMulti.AttaccoFinito());
            else gameControllerSingle.AttaccoFinito();
        }
        else MasterAudio.FireCustomEvent("Radar");
    }

    /// <summary>
    /// Called when a square is bombed, hit or see some ships
    /// </summary>
    /// <param name="x">matrice index x</param>
    /// <param name="y">matrice index y</param>
    /// <param name="miss">Is the square water?</param>
    /// <param name="tipo">laser, meteor or bomb</param>
    private void VediColpi(int x, int y, bool miss, string tipo)
    {
        // The collider is switched off so a revealed cell can't be clicked again.
        // OnOffColliderEnemy keeps revealed cells unclickable too.
        colliderEnemy[x][y].renderer.enabled = true;
        colliderEnemy[x][y].collider.enabled = false;
        if (miss)
        {
            colliderEnemy[x][y].renderer.material = acqua;
            matrixEnemy[x, y] = "1";
            // Only a laser miss ends the turn here. Meteor and bomb end it in their own methods. A
            // laser hit leaves toccaAme set, so the player shoots again.
            if (tipo == "n")
            {
                colpi += "n";
                if (multiplayerActive) StartCoroutine(gameControllerMulti.AttaccoFinito());
                else gameControllerSingle.AttaccoFinito();
            }
        }
        else
        {
            // A hit overwrites clickCol and clickRig with this cell.
            clickCol = x;
            clickRig = y;
            colliderEnemy[x][y].renderer.material = colpito;
            // Uppercase marks a hit cell. ControlloAffondi, Disponibile and the radar test all
            // rely on that case.
            matrixEnemy[x, y] = matrixEnemy[x, y].ToUpper();
            colpiTot++;
            ControlloAffondi(x, y);
            if (affondata) battleGui.MostraMessaggio(1);
            else battleGui.MostraMessaggio(0);
            affondata = false;
        }
    }

    /// <summary>
    /// Search in the string array passed in input by the user looking for coordinates present or not
    /// </summary>
    /// <param name="i">index i</param>
    /// <param name="j">index j</param>
    /// <param name="colpi">array gived by the user</param>
    private bool Ignora(int i, int j, string[] colpi)
    {
        // A null list ignores no cell, so every cell is restored.
        if (colpi == null) return false;
        // The last element is skipped because it is the weapon marker after the final comma:
        // "34,n" split on commas gives {"34","n"}, and only "34" is checked. Entries are a row
        // digit then a column digit, and the bomb's "null" padding is passed over.
        for (int k = 0; k < colpi.Length - 1; k++)
            if (colpi[k] != "null")
                if (i == int.Parse(colpi[k][0].ToString()))
                    if (j == int.Parse(colpi[k][1].ToString()))
                        return true;
        return false;
    }

    /// <summary>
    /// Lerp Camera when user hit End Turn
    /// </summary>
    /// <param name="posCamera">Position of the Camera</param>
    /// <param name="timeLerp">how much time for Lerp</param>
    /// <param name="foV">how much View I have to go</param>
    private void LerpCamera(Transform posCamera, float timeLerp, float foV)
    {
        // Lerping by Time.deltaTime * rate every frame approaches the target exponentially and
        // never lands exactly on it. At 30 fps with rate 3, each frame closes about a tenth of the
        // gap.
        mainCam.transform.position = Vector3.Lerp(mainCam.transform.position, posCamera.position, Time.deltaTime * timeLerp);
        mainCam.transform.rotation = Quaternion.Lerp(mainCam.transform.rotation, posCamera.rotation, Time.deltaTime * timeLerp);
        mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, foV, Time.deltaTime * timeLerp);
    }

    /// <summary>
    /// Called when an enemy hitted me, for each laser shot an explosion takes place
    /// </summary>
    /// <param name="riga">coordinata riga</param>
    /// <param name="colonna">coordinata colonna</param>
    private void EsplosioneLaser(int riga, int colonna)
    {
        // "1" means the enemy's shot landed on water. matrixPos must already hold the attack
        // result when this runs.
        if (matrixPos[riga, colonna] != "1")
        {
            esplosioneLaser[contEsplosioneLaser].transform.position = colliderMatrix[riga][colonna].transform.position;
            esplosioneLaser[contEsplosioneLaser].particleSystem.Play();
            contEsplosioneLaser++;
            // The 19 laser explosions are reused round-robin: the index wraps to 0 after the last
            // one, so a 20th hit restarts the first.
            if (contEsplosioneLaser >= esplosioneLaser.Length) contEsplosioneLaser = 0;
            MasterAudio.FireCustomEvent("Esplosione_colpito");
        }
        else MasterAudio.FireCustomEvent("Esplosione_mancato");
    }

    /// <summary>
    /// When user plays he can see an effect of the matrix wave movement
    /// </summary>
    private void MovimentoGrigliaEffettoOnda()
    {
        for (int i = 0; i < vertTua.Length; i++)
        {
            //when a certain delay is exceeded matrix change rotation
            if (tempoLinee > 30)
            {
                tmpInt[i] = Random.Range(1, -1);
                tempoLinee = 0;
            }
            //Wave effect
            vertTua[i].transform.localEulerAngles = Vector3.Lerp(vertTua[i].transform.localEulerAngles, new Vector3(0, tmpInt[i], 0), Time.deltaTime * 0.65f);
            vertSua[i].transform.localEulerAngles = Vector3.Lerp(vertSua[i].transform.localEulerAngles, new Vector3(0, tmpInt[i], 0), Time.deltaTime * 0.65f);
            orizTua[i].transform.localEulerAngles = Vector3.Lerp(orizTua[i].transform.localEulerAngles, new Vector3(0, tmpInt[i], 0), Time.deltaTime * 0.65f);
            orizSua[i].transform.localEulerAngles = Vector3.Lerp(orizSua[i].transform.localEulerAngles, new Vector3(0, tmpInt[i], 0), Time.deltaTime * 0.65f);
            tempoLinee++;
        }
    }

    /// <summary>
    /// Creates the ray from the point where the User touches the screen
    /// </summary>
    private void CreaRaggio()
    {
        // A touch takes precedence over the mouse position.
        if (Input.touchCount > 0)
            ray = mainCam.ScreenPointToRay(Input.GetTouch(0).position);
        else ray = mainCam.ScreenPointToRay(Input.mousePosition);
    }

    /// <summary>
    /// User touch Navi starting Position
    /// </summary>
    private void GestionePosizionamentoNavi()
    {
        if (InputIniziale())
            ps.InputBeganPosizionaNavi();
        else if (InputInMovimento()) ps.InputMovedPosizionaNavi();
        else if (InputFinale())
            ps.InputEndedPosizionaNavi();
    }

    /// <summary>
    /// Lerp the camera according to States of the Game
    /// </summary>
    private void GestioneLerpCamera()
    {
        if (toccaAme) //my turn
        {
            if (osservaMieNavi) //user wants to see his Ships
                LerpCamera(cameraInAttesa, 5, foVInAttesa);
            else //user wants to see the other matrix enemy's
                LerpCamera(cameraAttacco, 3, foVAttacco);
            // messIniz makes the start-of-turn message show only once for this controller.
            if (!messIniz)
            {
                battleGui.MostraMessaggio(2);
                messIniz = true;
            }
        }
        else //enemy's turn
            LerpCamera(cameraInAttesa, 5, foVInAttesa);
    }

    /// <summary>
    /// Function of User input it's my turn, Multiplayer or SinglePlayer
    /// </summary>
    private void InputAttacco()
    {
        //cache 1 time the position and the rotation of my own ships, which will be used in some successive animations
        if (!flagCache)
        {
            // Ship poses are cached once, at the first attack. Every attack animation brings the
            // ships back to these poses.
            flagCache = true;
            CachePosizioniRotazioniMieNavi();
        }
        if (InputInMovimento())
            InputMovedScegliDoveAttaccare();
        if (InputFinale())
            InputEndedScegliDoveAttaccare();
    }

    /// <summary>
    /// Animations of ships when user launch an attack
    /// </summary>
    private void AnimazioniNaviInAttacco()
    {
        // timer counts frames, not seconds. Frames 0-39 rise, 40 fires, 41 resolves the shot,
        // 51-90 descend, and the reset at 91 ends the attack. At the 30 fps set in Awake, that is
        // about 3 seconds.
        if (timer < 40) //the ships are going up to launch the shot
        {
            //make going up all my own ships who are not sunk
            for (int i = 0; i < shipPos.Length; i++)
                if (!controllerMiaNave[i].Affondata())
                {
                    // oldRot is read before LookAt and newRot after it, so the Lerp below turns
                    // the ship only part of the way each frame.
                    oldRot[i] = shipFiglie[i].transform.rotation;
                    shipFiglie[i].transform.position =
                        Vector3.Lerp(shipFiglie[i].transform.position, new Vector3(shipFiglie[i].transform.position.x, 7, shipFiglie[i].transform.position.z), Time.deltaTime * 3);
                    shipFiglie[i].transform.LookAt(colliderEnemy[clickCol][clickRig].transform.position); //looking at enemy matrix
                    newRot[i] = shipFiglie[i].transform.rotation;
                    shipFiglie[i].transform.rotation = Quaternion.Lerp(oldRot[i], newRot[i], Time.deltaTime * 4);
                }
            MasterAudio.FireCustomEvent("Volo_navi");
        }
        else if (timer == 40)
        {
            //each ships launch the shot (laser)
            for (int i = 0; i < shipPos.Length; i++)
                if (!controllerMiaNave[i].Affondata())
                    laserSparato = Instantiate(laser, shipFiglie[i].transform.position, shipFiglie[i].transform.rotation) as Transform;
            MasterAudio.FireCustomEvent("SparaLaser");
        }
        else if (timer == 41)
        {
            usatoMeteor = usatoBomba = false; //the last weapon is the laser
            // A laser adds one "rc," entry. The "n" marker comes from VediColpi on a miss or from
            // EseguiVittoria on a winning hit.
            colpi += clickCol.ToString() + clickRig.ToString() + ",";
            //check if user hit the target
            if (matrixEnemy[clickCol, clickRig] == "0")
            {
                VediColpi(clickCol, clickRig, true, "n");
                toccaAme = false;
            }
            else VediColpi(clickCol, clickRig, false, "n");
            //explosion
            if (matrixEnemy[clickCol, clickRig] != "1")
            {
                //I use a random explosion from a collection of explosions
                tmpI = Random.Range(0, explosionVert.Length - 1);
                explosionVert[tmpI].transform.position = colliderEnemy[clickCol][clickRig].transform.position;
                explosionVert[tmpI].transform.localEulerAngles = new Vector3(270, 0, 0);
                explosionVert[tmpI].particleSystem.Play();
                MasterAudio.FireCustomEvent("Esplosione_colpito");
            }
            else
                MasterAudio.FireCustomEvent("Esplosione_mancato");
        }
        else if (timer > 50)
        {
            //ships come down to the initial position
            for (int i = 0; i < shipPos.Length; i++)
            {
                if (!controllerMiaNave[i].Affondata())
                {
                    shipFiglie[i].transform.position = Vector3.Lerp(shipFiglie[i].transform.position, oldPos[i], Time.deltaTime * 4);
                    shipFiglie[i].transform.rotation = Quaternion.Lerp(shipFiglie[i].transform.rotation, rotIniziali[i], Time.deltaTime * 3);
                }
            }
            MasterAudio.FireCustomEvent("DiscesaNavi");
        }
        if (timer > 90)
        {
            timer = 0;
            attaccando = false;
            // The target cell's collider is disabled so it can't be chosen again.
            colliderEnemy[clickCol][clickRig].collider.enabled = false;
        }
        else timer++;
    }

    /// <summary>
    /// Enables the change view if it is disabled
    /// </summary>
    private void AttivaChangeView()
    {
        if (!changeView.enabled) changeView.enabled = true;
    }

    /// <summary>
    /// Disables the change view if it is enabled
    /// </summary>
    private void DisattivaChangeView()
    {
        if (changeView.enabled) changeView.enabled = false;
    }

    /// <summary>
    /// riempiDa3a1 initialization
    /// </summary>
    private void RiempiDa3a1()
    {
        //(size) (nave) (quale parte di essa) -> una lettera
        //trasformo in chiave/valore
        da3a1.Add("1a0", "a"); da3a1.Add("1a1", "b"); da3a1.Add("1b0", "c"); da3a1.Add("1b1", "d"); da3a1.Add("2c0", "e");
        // Each three-character cell code maps to one letter, and the case of hit cells is kept:
        // "2c1" becomes "f", "2C1" becomes "F".
        da3a1.Add("2c1", "f"); da3a1.Add("2c2", "g"); da3a1.Add("2d0", "h"); da3a1.Add("2d1", "i"); da3a1.Add("2d2", "l");
        da3a1.Add("3e0", "m"); da3a1.Add("3e1", "n"); da3a1.Add("3e2", "o"); da3a1.Add("3e3", "p"); da3a1.Add("4f0", "q");
        da3a1.Add("4f1", "r"); da3a1.Add("4f2", "s"); da3a1.Add("4f3", "t"); da3a1.Add("4f4", "u"); da3a1.Add("1A0", "A");
        da3a1.Add("1A1", "B"); da3a1.Add("1B0", "C"); da3a1.Add("1B1", "D"); da3a1.Add("2C0", "E"); da3a1.Add("2C1", "F");
        da3a1.Add("2C2", "G"); da3a1.Add("2D0", "H"); da3a1.Add("2D1", "I"); da3a1.Add("2D2", "L"); da3a1.Add("3E0", "M");
        da3a1.Add("3E1", "N"); da3a1.Add("3E2", "O"); da3a1.Add("3E3", "P"); da3a1.Add("4F0", "Q"); da3a1.Add("4F1", "R");
        da3a1.Add("4F2", "S"); da3a1.Add("4F3", "T"); da3a1.Add("4F4", "U");
    }

    /// <summary>
    /// riempiDa1a3 initialization
    /// </summary>
    private void RiempiDa1a3()
    {
        //trasformo in chiave/valore
        da1a3.Add("a", "1a0"); da1a3.Add("b", "1a1"); da1a3.Add("c", "1b0"); da1a3.Add("d", "1b1"); da1a3.Add("e", "2c0"); da1a3.Add("f", "2c1"); da1a3.Add("g", "2c2"); da1a3.Add("h", "2d0"); da1a3.Add("i", "2d1"); da1a3.Add("l", "2d2"); da1a3.Add("m", "3e0"); da1a3.Add("n", "3e1"); da1a3.Add("o", "3e2"); da1a3.Add("p", "3e3"); da1a3.Add("q", "4f0"); da1a3.Add("r", "4f1"); da1a3.Add("s", "4f2"); da1a3.Add("t", "4f3"); da1a3.Add("u", "4f4");
		// Exact inverse of da3a1; the two tables must change together.
		da1a3.Add("A", "1A0"); da1a3.Add("B", "1A1"); da1a3.Add("C", "1B0"); da1a3.Add("D", "1B1"); da1a3.Add("E", "2C0"); da1a3.Add("F", "2C1"); da1a3.Add("G", "2C2"); da1a3.Add("H", "2D0"); da1a3.Add("I", "2D1"); da1a3.Add("L", "2D2"); da1a3.Add("M", "3E0"); da1a3.Add("N", "3E1"); da1a3.Add("O", "3E2"); da1a3.Add("P", "3E3"); da1a3.Add("Q", "4F0"); da1a3.Add("R", "4F1"); da1a3.Add("S", "4F2"); da1a3.Add("T", "4F3"); da1a3.Add("U", "4F4");
    }

    /// <summary>
    /// Coroutine which manage the radar duration
    /// </summary>
    /// <returns>WaitForSeconds</returns>
    private IEnumerator AspettaRadar(int y, int x)
    {
        // Keeps the revealed cell visible for 4 seconds, then gives the turn back.
        yield return new WaitForSeconds(4);
        colliderEnemy[y][x].renderer.enabled = false;
        toccaAme = true;
        battleGui.coloreBianco = false;
    }

    /// <summary>
    /// Coroutine which wait for some seconds before the meteorite explosion
    /// </summary>
    /// <returns>WaitForSeconds</returns>
    private IEnumerator AttesaMeteorite(int x, int y, bool beccato, int volte)
    {
        yield return new WaitForSeconds(2.1F);
        MasterAudio.FireCustomEvent("EsplosioneMeteoriti");
        VediColpi(x, y, beccato, "m");
        //the last meteor has exploded
        if (volte == 3) meteoreAttive = false;
        battleGui.coloreBianco = false;
    }
	
	/// <summary>
    /// Translate the matrix values, because the string format is a game specific, from number to string format and viceversa
    /// </summary>
    /// <param name="matriceStr">matrix to translate</param>
    /// <param name="da">translate "from"/"to" according to dataflow</param>
    /// <param name="nemico">enamy's matrix</param>
    public string[,] Traduci(string[,] matriceStr, bool da, bool nemico)
    {
        // Works in place: the passed array is changed and the same array is returned. da true
        // packs three-character codes into one letter, and da false unpacks them. Codes missing
        // from the tables become null.
        if (da)
        {
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (matriceStr[i, j] != "0" && matriceStr[i, j] != "1")
                    {
                        matriceStr[i, j] = (string)da3a1[matriceStr[i, j]];
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (matriceStr[i, j] != "0" && matriceStr[i, j] != "1")
                    {
                        //if is upper then a part of the ship has been kicked off
                        if (matriceStr[i, j] == matriceStr[i, j].ToUpper() && nemico)
                        {
                            colliderEnemy[i][j].collider.enabled = false;
                            colliderEnemy[i][j].renderer.enabled = true;
                            colliderEnemy[i][j].renderer.material = colpito;
                        }
                        matriceStr[i, j] = (string)da1a3[matriceStr[i, j]];
                    }
                    else if (matriceStr[i, j] == "1" && nemico)
                    {
                        colliderEnemy[i][j].collider.enabled = false;
                        colliderEnemy[i][j].renderer.enabled = true;
                        colliderEnemy[i][j].renderer.material = acqua;
                    }
                }
            }
        }
        return matriceStr;
    }

    /// <summary>
    /// Recreate the ships from a matrix
    /// </summary>
    public void RiposizionaNavi(string[,] matrice, bool nemico)
    {
        // Stops after the row in which the sixth ship's part 0 is found, because the check only
        // runs after a full row.
        int contatore = 0;
        for (int i = 0; i < 10; ++i)
        {
            for (int j = 0; j < 10; ++j)
            {
                if (matrice[i, j] != "0" && matrice[i, j] != "1")
                {
                    // ToLower lets hit parts still locate their ship.
                    switch (matrice[i, j].ToLower())
                    {
                        case "1a0":
                            CercaAttorno(i, j, 0, "1a1", 1, nemico); contatore++;
                            break;
                        case "1b0":
                            CercaAttorno(i, j, 1, "1b1", 1, nemico); contatore++;
                            break;
                        case "2c0":
                            CercaAttorno(i, j, 2, "2c2", 2, nemico); contatore++;
                            break;
                        case "2d0":
                            CercaAttorno(i, j, 3, "2d2", 2, nemico); contatore++;
                            break;
                        case "3e0":
                            CercaAttorno(i, j, 4, "3e3", 3, nemico); contatore++;
                            break;
                        case "4f0":
                            // The size-4 ship is U-shaped, and its part 4 lies two cells from part
                            // 0 (see ContoPerU). So 2 is the search distance here, not 4.
                            CercaAttorno(i, j, 5, "4f4", 2, nemico); contatore++;
                            break;
                    }
                }
            }
            if (contatore == 6) break;
        }
    }

    /// <summary>
    /// Called when the enemy attacks my matrix
    /// </summary>
    /// <param name="riga">row of my game matrix</param>
    /// <param name="colonna">column of my game matrix</param>
    /// <param name="tipo">laser, meteor or bomb</param>
    public void RiceviAttacco(int riga, int colonna, string tipo)
    {
        switch (tipo)
        {
            case "n":
                Transform laserSparato;
                for (int i = 0; i < posLaser.Length; i++)
                {
                    // The rotation is reset and each new laser, parented to its start point, is
                    // kept inactive until the start point looks at the target cell.
                    posLaser[i].transform.rotation = Quaternion.identity;
                    laserSparato = Instantiate(laser, posLaser[i].transform.position, Quaternion.identity) as Transform;
                    laserSparato.parent = posLaser[i].transform;
                    laserSparato.gameObject.SetActive(false);
                    posLaser[i].transform.LookAt(colliderMatrix[riga][colonna].transform);
                    laserSparato.gameObject.SetActive(true);
                }
                MasterAudio.FireCustomEvent("SparaLaser");
                // matrixPos must already hold the result of this shot ("1" or an uppercase part),
                // because neither the explosion nor AggiornaMatricePos writes it.
                EsplosioneLaser(riga, colonna);
                AggiornaMatricePos(riga, colonna);
                break;
            // The meteor branch only plays the effect; it does not update matrixPos.
            case "m":
                MasterAudio.FireCustomEvent("Meteoriti");
                arrayMeteor[0] = Instantiate(meteore, new Vector3(10, 20, -10), Quaternion.identity) as Transform;
                arrayMeteor[0].LookAt(colliderMatrix[riga][colonna].transform);
                arrayMeteor[0].rigidbody.AddForce(Vector3.forward * 10);
                break;
            case "b":
                MasterAudio.FireCustomEvent("Bombarda");
                explosionOriz[3].transform.position = colliderMatrix[riga][colonna].transform.position;
                explosionOriz[3].transform.localEulerAngles = Vector3.zero;
                explosionOriz[3].particleSystem.Play();
                AggiornaMatricePos(riga, colonna);
                break;
        }
    }

    /// <summary>
    /// Funzione di inizializzazione.
    /// </summary>
    /// <param name="proiettili">this string contain coordinates of shots(laser) which start from enemy's matrix game,
    /// the function will not react to them. Function called only when I loaded a game from SinglePlayer or Tournament
    /// </param>
    public void AzioneInizialeCollider(string[] proiettili = null)
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                //check if must ignore index i & index j
                if (!Ignora(i, j, proiettili))
                {
                    //in this case the enemy attacked with a laser and hit water
                    if (matrixPos[i, j] == "1")
                    {
                        colliderMatrix[i][j].transform.localScale = new Vector3(colliderMatrix[i][j].transform.localScale.x, 0.1f,
                                                                                        colliderMatrix[i][j].transform.localScale.z);
                        colliderMatrix[i][j].renderer.enabled = true;
                        colliderMatrix[i][j].renderer.material = acqua;
                    }
                    //in this case the enemy kicked off a ship's square, I must show a smoke
                    if (matrixPos[i, j] != "1" && matrixPos[i, j] != "0" && matrixPos[i, j] == matrixPos[i, j].ToUpper())
                    {
                        arrayFumo[contFumo].transform.position = colliderMatrix[i][j].transform.position;
                        for (int k = 0; k < shipPos.Length; k++)
                        {
                            // Dropping the last character (the part index) gives the ship name:
                            // "2C1" becomes "2c".
                            if (matrixPos[i, j].Substring(0, matrixPos[i, j].Length - 1).ToLower() == shipPos[k].name)
                            {
                                // Parenting the smoke to the ship model makes it follow the attack
                                // animation.
                                arrayFumo[contFumo].transform.parent = shipFiglie[k].transform;
                                controllerMiaNave[k].IncrementaPezziColpiti();
                                break;
                            }
                        }
                        arrayFumo[contFumo].particleSystem.Play();
                        contFumo++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// initial function of my shots on the enemy's matrix
    /// </summary>
    public void AzioneInizialeColpi()
    {
        for (int k = 0; k < 10; k++)
            for (int d = 0; d < 10; d++)
            {
                // Re-runs the sink check on every cell so ships sunk in a restored game are shown
                // sunk again.
                ControlloAffondi(k, d);
                if (matrixEnemy[k, d] == matrixEnemy[k, d].ToUpper() && matrixEnemy[k, d] != "1" &&
                                                                        matrixEnemy[k, d] != "0")
                    colpiTot++;
            }

    }

    /// <summary>
    /// initial function of the enemy's shots on my matrix
    /// </summary>
    public void AzioneInizialeColpiNemico()
    {
        // Rebuilds the count of hits received, using the same uppercase rule.
        for (int k = 0; k < 10; ++k)
            for (int d = 0; d < 10; ++d)
                if (matrixPos[k, d] == matrixPos[k, d].ToUpper() && matrixPos[k, d] != "1" &&
                                                                    matrixPos[k, d] != "0")
                    colpiRicevuti++;
    }

    /// <summary>
    /// Update the my matrix position after hit
    /// </summary>
    public void AggiornaMatricePos(int i, int j)
    {
        //the enemy hit water
        if (matrixPos[i, j] == "1")
        {
            colliderMatrix[i][j].transform.localScale = new Vector3(colliderMatrix[i][j].transform.localScale.x,0.1f,
                                                                        colliderMatrix[i][j].transform.localScale.z);
            colliderMatrix[i][j].renderer.enabled = true;
            colliderMatrix[i][j].renderer.material = acqua;
        }
        //in this case the enemy kicked off a ship's square show a smoke
        if (matrixPos[i, j] != "1" && matrixPos[i, j] != "0" && matrixPos[i, j] == matrixPos[i, j].ToUpper())
        {
            arrayFumo[contFumo].transform.position = colliderMatrix[i][j].transform.position;
            for (int k = 0; k < shipPos.Length; k++)
            {
                if (matrixPos[i, j].Substring(0, matrixPos[i, j].Length - 1).ToLower() == shipPos[k].name)
                {
                    controllerMiaNave[k].IncrementaPezziColpiti();
                    // Remembers the last ship hit for other scripts to read.
                    controllerUltimaNaveColpita = controllerMiaNave[k];
                    arrayFumo[contFumo].transform.parent = shipFiglie[k].transform;
                    break;
                }
            }
            arrayFumo[contFumo].particleSystem.Play();
            contFumo++;
        }
    }

    /// <summary>
    /// Turn on or off all colliders
    /// </summary>
    /// <param name="onoff">Turn on or off?</param>
    public void OnOffColliderEnemy(bool onoff)
    {
        for (int k = 0; k < 10; k++)
            for (int d = 0; d < 10; d++)
            {
                if (!onoff) colliderEnemy[k][d].collider.enabled = onoff;
                else
				{
					// Switching on skips cells whose marker is shown, so already revealed cells
					// stay unclickable.
					if (colliderEnemy[k][d].renderer.enabled) colliderEnemy[k][d].collider.enabled = false;
            		else colliderEnemy[k][d].collider.enabled = true;
				}
            }
    }

    /// <summary>
    /// Check if you won Game
    /// </summary>
    /// <returns>True if you won Game</returns>
    public bool Vittoria()
    {
        // Winning takes 19 hits because the six ships cover 2+2+3+3+4+5 = 19 cells. A ship of size
        // n occupies n+1 cells, parts 0..n.
        return colpiTot >= 19;
    }

    /// <summary>
    /// Appends the laser's marker to the shots string when I won with it (meteor and bomb append theirs when used)
    /// </summary>
    public void EseguiVittoria()
    {
        if (!usatoMeteor && !usatoBomba) colpi += "n";
    }

    /// <summary>
    /// Method which is useful to know who and where the user touch matrix
    /// </summary>
    /// <returns>If you hit the changeView button</returns>
    public bool SparaRaggio()
    {
        bool changeViewB = false;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            //enemy's matrix
            coordinatePrese = false;
            if (hit.collider != changeView)
            {
                nomeColl = hit.transform.name;
                // Any hit object whose name has two or more characters must start with two digits,
                // row then column, like the "ij" names given in Awake. Otherwise int.Parse throws.
                if (nomeColl.Length > 1)
                {
                    clickCol = int.Parse(nomeColl[0].ToString());
                    clickRig = int.Parse(nomeColl[1].ToString());
                    coordinatePrese = true;
                }
            }
            else { nomeColl = string.Empty; changeViewB = true; }
        }
        else nomeColl = string.Empty;
        return changeViewB;
    }

    /// <summary>
    /// Movement of the croce when user hit the enemy's matrix
    /// </summary>
    /// <param name="y">riga della croce</param>
    /// <param name="x">colonnna della croce</param>
    /// <param name="accendi">rendere croce visibile o no</param>
    /// <param name="vert">dove va la croce: matrice enemy o quella tua</param>
    public void MuoviCroce(int y, int x, bool accendi = false, bool vert = false)
    {
        // All four lines are hidden first, so only the pair for the current board stays on.
        croceY.transform.renderer.enabled = false; croceX.transform.renderer.enabled = false;
        croceYO.transform.renderer.enabled = false; croceXO.transform.renderer.enabled = false;

        if (hit.transform != null && hit.collider != changeView)
        {
            if (accendi)
            {
                // The sound plays once when the crosshair lands on a cell. It is re-armed when the
                // crosshair moves to another cell or the ray leaves the board.
                if (suonoCroce) //sound cue
                {
                    MasterAudio.FireCustomEvent("SpostandoCroce");
                    suonoCroce = false; //set the sound off
                }
                Vector3 posPrecedV = croceY.transform.position;
                Vector3 posPrecedO = croceX.transform.position;
                if (vert)
                {
                    croceY.transform.renderer.enabled = true; croceX.transform.renderer.enabled = true; //matrice enemy
                    croceY.transform.position = new Vector3(colliderEnemy[y][x].transform.position.x, croceY.transform.position.y, croceY.transform.position.z);
                    // The enemy board stands upright, so its row line moves along y. On my flat
                    // board it moves along z.
                    croceX.transform.position = new Vector3(croceX.transform.position.x, colliderEnemy[y][x].transform.position.y, croceX.transform.position.z);
                }
                else
                {
                    croceYO.transform.renderer.enabled = true; croceXO.transform.renderer.enabled = true; //matrice tuoi
                    croceYO.transform.position = new Vector3(colliderMatrix[y][x].transform.position.x, croceYO.transform.position.y, croceYO.transform.position.z);
                    croceXO.transform.position = new Vector3(croceXO.transform.position.x, croceXO.transform.position.y, colliderMatrix[y][x].transform.position.z);
                }
                if (!VettoriUguali(posPrecedO, croceX.transform.position) || !VettoriUguali(posPrecedV, croceY.transform.position))
                    suonoCroce = true; //set the sound on
            }
        }
        else suonoCroce = true; //set the sound on
    }

    /// <summary>
    /// Function position of the matrix, I dispose all my ships naturally with this function
    /// I have filled the matrix with numbers and they are contained in a functional string but don't show any information to the User
    /// </summary>
    /// <param name="lung">size of the ship</param>
    public void PosizionaMatrix(int lung)
    {
        int conta = 1;
        bool scambiaXeY = false;
        // Ships of size 1-3 are straight lines of lung+1 cells. With lung 2 and letter index 2,
        // part 0 at row 4, column 5: at 90 degrees the cells are (4,5),(5,5),(6,5) =
        // "2c0","2c1","2c2"; at 180 they run (4,5),(4,4),(4,3).
        if (lung < 4)
        {
            switch (rotPossibili[rotazioni])
            {
                case 0:
                    conta = 1;
                    scambiaXeY = false;
                    break;
                case 90:
                    conta = 1;
                    scambiaXeY = true;
                    break;
                case 180:
                    conta = -1;
                    scambiaXeY = false;
                    break;
                case 270:
                    conta = -1;
                    scambiaXeY = true;
                    break;
            }
            for (int i = 0; i <= lung; i++)
            {
                //change the side of the ship
                int fattoreX, fattoreY;
                if (scambiaXeY)
                {
                    fattoreX = idPosMatrix[0] + conta * i; fattoreY = idPosMatrix[1];
                }
                else
                {
                    fattoreX = idPosMatrix[0]; fattoreY = idPosMatrix[1] + conta * i;
                }
                // alfabeto[posizionate] gives the ship letter, so ships must be placed in the
                // order a-f for the letter to match the ship name.
                ChangeMatrixSingle(fattoreX, fattoreY, lung.ToString() + alfabeto[posizionate] + i);
            }
        }
        else
        {
            switch (rotPossibili[rotazioni])
            { //Size 4. Open -u-
                // At 0 degrees with part 0 at (r,c): parts 1-3 fill row r-1 from c to c+2, and
                // part 4 sits at (r,c+2), an open U.
                case 0: ContoPerU(lung, 0, 1, 0, 2, -1, 0);
                    break;
                case 90: ContoPerU(lung, 1, 0, 2, 0, 0, 1);
                    break;
                case 180: ContoPerU(lung, 0, -1, 0, -2, 1, 0);
                    break;
                case 270: ContoPerU(lung, -1, 0, -2, 0, 0, -1);
                    break;
            }
        }
    }

    /// <summary>
    /// It's the main function of GameController
    /// </summary>
    public void FunzioneGenerale()
    {
        // While the in-app purchase screen is enabled, nothing in the game reacts.
        if (!iapScript.enabled)
        {
            MovimentoGrigliaEffettoOnda();
            CreaRaggio();
            if (spostamento)
            {
                // During placement the change-view collider is off so it can't catch placement
                // touches.
                DisattivaChangeView();
                GestionePosizionamentoNavi(); //user gesture
            }
            else
            {
                GestioneLerpCamera();
                if (toccaAme && !attaccando)
                {
                    AttivaChangeView();
                    InputAttacco(); //user gesture
                }
            }
            // The attack animation runs whatever the turn state, until it clears attaccando
            // itself.
            if (attaccando)
            {
                DisattivaChangeView();
                AnimazioniNaviInAttacco();
            }
        }
    }

    /// <summary>
    /// debug tool
    /// </summary>
    /// <param name="matrice">matrix to debug</param>
    public void StampaMatrice(string[,] matrice)
    {
        Debug.Log("<---------->");
        for (int i = 0; i < 10; i++)
            Debug.Log(matrice[i, 0] + "," + matrice[i, 1] + "," + matrice[i, 2] + "," + matrice[i, 3] + "," + matrice[i, 4] + "," + matrice[i, 5] + "," + matrice[i, 6] + "," + matrice[i, 7] + "," + matrice[i, 8] + "," + matrice[i, 9]);
    }

    /// <summary>
    /// Back to scene of Start, mainmenu
    /// </summary>
    public void SceneStart()
    {
        sysScript.sysGui.LoadScene("Start");
    }
}
