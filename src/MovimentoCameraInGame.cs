/*
 * Slowly spins the object every frame: 0.2 degrees per second on x and z, 0.4 on y.
 */
using UnityEngine;

public class MovimentoCameraInGame : MonoBehaviour
{
	
	void LateUpdate ()
	{
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x + (0.2f * Time.deltaTime), transform.eulerAngles.y + (0.4f * Time.deltaTime), transform.eulerAngles.z + (0.2f * Time.deltaTime));
	}

}
