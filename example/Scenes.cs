/*
 * Builds the Start and Game scenes and the Resources prefabs as bare GameObjects that carry the
 * game's components, with blank textures, skins and named materials in every public field they
 * fill. Host registers Build as EngineHost.SceneBuilder and calls AddResources before zSystem is
 * built. The builders share small helpers: Obj makes a named child, Shape adds a Renderer whose
 * material is named after the object, Particles and MakePrefab turn objects into prefabs.
 */
using UnityEngine;

// The two scenes and the Resources, built from blank placeholders (no art): only what the scripts touch.
public static class Scenes
{
	/// <summary>
	/// Any other name builds nothing and only logs, leaving the scene empty.
	/// </summary>
	public static void Build(string scene)
	{
		if (scene == "Start") Start();
		else if (scene == "Game") Game();
		else Debug.Log("no scene " + scene);
	}

	static void Start()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GuiControllerMenu menu = cam.AddComponent<GuiControllerMenu>();
		menu.space = Skin();
		menu.logo = menu.telbeTor = menu.fondoBtn = menu.yourTurn = menu.notYourTurn = menu.win = menu.lose = Tex();
		menu.nextArrow = menu.creditsIcon = menu.restoreIcon = menu.musicIconOn = menu.musicIconOff = Tex();
		Iap(cam.AddComponent<GuiIAP>());
		Obj("zGameController").AddComponent<RecuperoInformazioni>();
		GameObject loading = Obj("Loading");
		// Reads nkagn from zSystem's SystemaScript, so zSystem must already exist; Host creates it
		// before loading Start. The Spinner child is what Host.Show checks to report loading.
		loading.AddComponent<LoadingAjaxScript>().multiplayer = GameObject.Find("zSystem").GetComponent<SystemaScript>().nkagn;
		Shape("Spinner", loading.transform);
	}

	static void Game()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		// Starts at 60, equal to foVPosNavi; Host.Board prints this camera's field of view.
		cam.AddComponent<Camera>().fieldOfView = 60;
		GUIBattaglia battle = cam.AddComponent<GUIBattaglia>();
		battle.space = Skin();
		battle.fondoBtn = Tex();
		battle.armaTxt = new Texture2D[] { Tex(), Tex(), Tex(), Tex() };

		GameObject gc = Obj("zGameController");
		Iap(gc.AddComponent<GuiIAP>());
		gc.AddComponent<PosizionaNavi>().padreMov = Obj("PadreMov").transform;
		GameController g = gc.AddComponent<GameController>();
		g.acqua = Mat("acqua");
		g.trovato = Mat("trovato");
		g.colpito = Mat("colpito");
		g.croceY = Shape("CroceY");
		g.croceX = Shape("CroceX");
		g.croceYO = Shape("CroceYO");
		g.croceXO = Shape("CroceXO");
		// Three camera stand points, paired with the fields of view set just below: 60, 45 and 75.
		g.cameraPosNavi = At("CameraPosNavi", 4.5f, 14, -4);
		g.cameraAttacco = At("CameraAttacco", 4.5f, 6, -14);
		g.cameraInAttesa = At("CameraInAttesa", 4.5f, 18, -8);
		g.foVPosNavi = 60;
		g.foVAttacco = 45;
		g.foVInAttesa = 75;
		g.tempoTouchChangeView = 0.5f;
		g.prefabEsplosioneLaser = Particles("EsplosioneLaser");
		g.prefabFumo = Particles("Fumo");
		g.radarObj = EngineHost.MakePrefab(Shape("Radar"));
		gc.AddComponent<GameControllerLogicaPartita>();
		gc.AddComponent<GameControllerMulti>();
		gc.AddComponent<GameControllerSingle>();
		GUIMessaggiFineTurno fine = gc.AddComponent<GUIMessaggiFineTurno>();
		fine.skinBattle = Skin();
		fine.blue = Tex();
		fine.azure = Tex();
		fine.black = Tex();
		fine.alphaAjax = new Color(0, 0, 0, 0.5f);
		GameObject altro = Obj("ColliderAltro", gc.transform);
		Obj("GrigliaCollider", altro.transform);
		Obj("ColliderTuoi", gc.transform);

		Obj("ChangeView").AddComponent<BoxCollider>();
		foreach (string tag in new string[] { "VertTuoi", "OrizTuoi", "VertSuoi", "OrizSuoi" })
			for (int i = 0; i < 9; i++) Obj(tag + i).tag = tag;
		GameObject griglia = Obj("Griglia_avversario");
		griglia.transform.position = new Vector3(0, 2, 12);
		griglia.transform.localScale = new Vector3(1, 1, 1);
		Obj("EsplosioniLaserMiaMatrice");
		Obj("ContenitoreFumo");
		for (int i = 0; i < 5; i++) Shape("Pos" + i).transform.position = new Vector3(2 * i, 1, -2);
		GameObject sfondo = Obj("CameraSfondo");
		sfondo.AddComponent<Camera>();
		sfondo.AddComponent<MovimentoCameraInGame>();
	}

	// Resources.Load / LoadAll answer from these prefabs
	public static void AddResources()
	{
		GameObject coll = Shape("colliderB");
		coll.AddComponent<BoxCollider>();
		EngineHost.AddResource("ColliderBase/colliderB", EngineHost.MakePrefab(coll));
		EngineHost.AddResource("Spari/RedLaser", EngineHost.MakePrefab(Shape("RedLaser")));
		GameObject meteor = Shape("Meteor");
		meteor.AddComponent<Rigidbody>();
		EngineHost.AddResource("Spari/Meteor", EngineHost.MakePrefab(meteor));
		// Ship sizes for Ship0 to Ship5; the letter groups ab, cd, efg, hil, mnop, qrstu in
		// Host.Cell have the same lengths.
		int[] pezzi = { 2, 2, 3, 3, 4, 5 };
		for (int i = 0; i < pezzi.Length; i++)
		{
			GameObject ship = Obj("Ship" + i);
			ship.AddComponent<Nave>().maxPezzi = pezzi[i];
			Shape("Model", ship.transform);
			EngineHost.AddResource("Ships/Ship" + i, EngineHost.MakePrefab(ship));
		}
		for (int i = 0; i < 4; i++)
		{
			// Four vertical and four horizontal explosion prefabs, numbered 0 to 3, each with a
			// ParticleSystem.
			EngineHost.AddResource("esplosioni_vert/EsplosioneVert" + i, Particles("EsplosioneVert" + i));
			EngineHost.AddResource("esplosioni_oriz/EsplosioneOriz" + i, Particles("EsplosioneOriz" + i));
		}
	}

	static void Iap(GuiIAP iap)
	{
		iap.space = Skin();
		iap.moneyIcon = iap.black = iap.likeUs = Tex();
		// Seven icons, as many as the products InAppScript lists.
		iap.iapp_icon = new Texture[7];
		for (int i = 0; i < 7; i++) iap.iapp_icon[i] = Tex();
		iap.alphaIAP = new Color(1, 1, 1, 0.5f);
	}

	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static GameObject Shape(string name, Transform parent = null)
	{
		GameObject go = Obj(name, parent);
		// The material takes the object's name, so each shape can be told apart by its material
		// name.
		go.AddComponent<Renderer>().material = Mat(name);
		return go;
	}

	static Transform At(string name, float x, float y, float z)
	{
		GameObject go = Obj(name);
		go.transform.position = new Vector3(x, y, z);
		return go.transform;
	}

	static GameObject Particles(string name)
	{
		GameObject go = Obj(name);
		go.AddComponent<ParticleSystem>();
		return EngineHost.MakePrefab(go);
	}

	static Texture2D Tex()
	{
		return new Texture2D(1, 1);
	}

	static Material Mat(string name)
	{
		// Every material uses the Diffuse shader and differs only by name; Host.Board reads the
		// names acqua, trovato and colpito, so they must keep them.
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		return m;
	}

	static GUIStyle Style(string name)
	{
		GUIStyle s = new GUIStyle();
		s.name = name;
		s.normal = new GUIStyleState();
		s.normal.background = Tex();
		return s;
	}

	static GUISkin Skin()
	{
		GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
		skin.label = Style("label");
		skin.button = Style("button");
		skin.textField = Style("textfield");
		skin.window = Style("window");
		skin.box = Style("box");
		// 48 custom styles, custom0 to custom47; any index within that range yields a style with a
		// 1x1 background.
		skin.customStyles = new GUIStyle[48];
		for (int i = 0; i < 48; i++) skin.customStyles[i] = Style("custom" + i);
		return skin;
	}
}
