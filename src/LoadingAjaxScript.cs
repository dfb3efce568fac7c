using UnityEngine;

public class LoadingAjaxScript : MonoBehaviour {

	public NetworkGalvalixBased multiplayer; 
	
	// Update is called once per frame
	void Update () {
		this.gameObject.SetActive(multiplayer.isLoading);
	}
}
