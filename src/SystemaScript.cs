using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;

// Oggetto "zSystem": tiene insieme le parti del sistema e resta tra le scene
public class SystemaScript : MonoBehaviour {

	[HideInInspector] public PlayerPrefsScript ppScript;
	[HideInInspector] public SystemaGui sysGui;
	[HideInInspector] public LanguageScript langScript;
	[HideInInspector] public LoginScript loginScript;
	[HideInInspector] public NetworkGalvalixBased nkagn;
	[HideInInspector] public InAppScript inapp;

	// prodotti dello store, riempiti da InAppScript quando lo store risponde
	[System.Serializable]
	public class InAppProds : GuiIAP.InAppProds {}

	public List<InAppProds> inappProds = new List<InAppProds>();

	void Awake(){
		DontDestroyOnLoad(gameObject);
		ppScript 	= Prendi<PlayerPrefsScript>();
		sysGui 		= Prendi<SystemaGui>();
		langScript 	= Prendi<LanguageScript>();
		loginScript = Prendi<LoginScript>();
		nkagn 		= Prendi<NetworkGalvalixBased>();
		inapp 		= Prendi<InAppScript>();
	}

	void Start(){
		inapp.StartIAP(gameObject);
	}

	// prende il componente dall'oggetto, o lo aggiunge se manca
	private T Prendi<T>() where T : Component {
		T c = GetComponent<T>();
		if (c == null)
			c = gameObject.AddComponent<T>();
		return c;
	}

	//FACEBOOK
	public void FacebookLogin(GameObject target){
		FB.Init(() => {
			FB.Login("email", (FBResult result) => {
				if (!string.IsNullOrEmpty(result.Error)){
					target.SendMessage("FacebookFailure", result.Error);
				}
				else{
					target.SendMessage("FacebookLoginSuccess", new string[]{ result.email, result.name, result.id, "facebook", "0" });
				}
			});
		});
	}

	//ALTRI GIOCHI
	public void MoreGamesOpen(){
		Application.OpenURL(GetComponent<CustomPlayerPrefs>().likedUsPageUrl);
	}

	//ACQUISTI
	public void InAppBuyProduct(string id, GameObject target){
		UM_InAppPurchaseManager.Purchase(id, (UM_PurchaseResult result) => {
			target.SendMessage("InAppProductsBoughtCallBack", result);
		});
	}
}
