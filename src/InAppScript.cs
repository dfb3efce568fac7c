using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Collegamento allo store e lista dei prodotti in vendita
public class InAppScript : MonoBehaviour {

	// impostazioni dei prodotti (come in GuiIAP)
	private string[] ids 		= { "NoAds", "Doubler", "BasePkg", "MediumPkg", "LargePkg", "XLPkg", "XXLPkg" };
	private string[] titles 	= { "No ADS", "DOUBLER PKG", "BASE PKG","MEDIUM PKG","LARGE PKG","XL PKG","XXL PKG" };
	private string[] prices 	= { "1.79€", "1.79€", "0.89€", "1.79€", "2.69€", "4.49€", "8.99€" };
	private string[] descrKeys 	= { "noAds", "doublecoins", "120coins", "300coins", "600coins", "1500coins", "10000coins" };

	// si collega allo store; quando è collegato riempie i prodotti di target
	public void StartIAP(GameObject target){
		UM_InAppPurchaseManager.Connect((UM_BillingConnectionResult result) => {
			if (result.isSuccess)
				RiempiProdotti(target.GetComponent<SystemaScript>());
		});
	}

	private void RiempiProdotti(SystemaScript sys){
		sys.inappProds.Clear();
		for (int i = 0; i < ids.Length; i++){
			SystemaScript.InAppProds p = new SystemaScript.InAppProds();
			p.id 			= ids[i];
			p.title 		= titles[i];
			p.price 		= prices[i];
			p.description 	= sys.langScript.Translate(descrKeys[i]);
			p.consumable 	= (ids[i] != "NoAds" && ids[i] != "Doubler");
			sys.inappProds.Add(p);
		}
	}
}
