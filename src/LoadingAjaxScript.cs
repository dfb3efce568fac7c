using UnityEngine;

public class LoadingAjaxScript : MonoBehaviour {

	public NetworkGalvalixBased multiplayer; 
	
	// Update is called once per frame
	void Update () {
		// The first child is shown exactly while multiplayer.isLoading is true, and this is
		// checked every frame.
		transform.GetChild(0).gameObject.SetActive(multiplayer.isLoading);
	}
}
