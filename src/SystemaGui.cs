using UnityEngine;
using System.Collections;

// Popup modale del sistema e cambio di scena
public class SystemaGui : MonoBehaviour {

	public bool popup;

	private GUIContent pMessage;
	private GUIContent pTitle;
	private GUIContent pYes;
	private GUIContent pNo;
	private GameObject pTarget;
	private string pCallback;
	private GUIStyle pStyle;

	// apre il popup (uno nuovo sostituisce quello aperto)
	public void OpenPopup(GUIContent message, GUIContent title, GUIContent yes, GameObject target, string callback, GUIContent no, GUIStyle style = null){
		pMessage 	= message;
		pTitle 		= title;
		pYes 		= yes;
		pNo 		= no;
		pTarget 	= target;
		pCallback 	= callback;
		pStyle 		= style;
		popup 		= true;
	}

	private void ClosePopup(){
		popup = false;
	}

	// le altre GUI si spengono quando il popup è aperto
	public void GuiEnabling(){
		GUI.enabled = !popup;
	}

	public void LoadScene(string name){
		ClosePopup();
		Application.LoadLevel(name);
	}

	void OnGUI(){
		if (!popup)
			return;

		GUI.depth = -10;//davanti a tutto
		GUI.enabled = true;

		float w = Screen.width * 0.7f;
		float h = Screen.height * 0.6f;
		float x = (Screen.width - w) * 0.5f;
		float y = (Screen.height - h) * 0.5f;
		float rowH = h * 0.2f;

		//titolo
		if (pTitle != null && !string.IsNullOrEmpty(pTitle.text)){
			GUI.Label(new Rect(x, y, w, rowH), pTitle);
		}
		//messaggio
		if (pMessage != null){
			if (pStyle != null)
				GUI.Label(new Rect(x, y + rowH, w, rowH * 2.5f), pMessage, pStyle);
			else
				GUI.Label(new Rect(x, y + rowH, w, rowH * 2.5f), pMessage);
		}

		//bottoni
		float bY = y + h - rowH;
		if (pYes != null){
			float bW = w * 0.45f;
			if (GUI.Button(new Rect(x, bY, bW, rowH), pYes)){
				Conferma();
				return;
			}
			if (pNo != null && GUI.Button(new Rect(x + w - bW, bY, bW, rowH), pNo)){
				ClosePopup();
				return;
			}
		}
		else if (pNo != null){
			// un solo bottone: è quello che conferma
			if (GUI.Button(new Rect(x + w * 0.25f, bY, w * 0.5f, rowH), pNo)){
				Conferma();
				return;
			}
		}
	}

	// chiude e avvisa il chiamante (la callback può aprire un nuovo popup)
	private void Conferma(){
		ClosePopup();
		if (pTarget != null)
			pTarget.SendMessage("PopupCallback", pCallback);
	}
}
