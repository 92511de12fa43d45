/*
 * Keeps the camera at Player1's height, easing only the vertical position while x and z stay put,
 * and can shake the view briefly before putting it back.
 */
using UnityEngine;
using System.Collections;

public class Cam1P : MonoBehaviour {
	
	private Transform player;
	private Vector3 playerYPos;
	private float smoothTime = 0.3f;
	private float camVelo;
	private Vector3 currentVelo;
	private Vector3 oldCamPos;

	// Use this for initialization
	void Start () {
		// Found once by name, so an object named "Player1" must exist when Start runs.
		player = GameObject.Find ("Player1").transform;
	}
	
	// Update is called once per frame
	void Update () {
		playerYPos = new Vector3(transform.position.x,player.position.y,transform.position.z);
		transform.position = Vector3.SmoothDamp(transform.position, playerYPos, ref currentVelo, smoothTime);
	}
	
	public void shakeCam(float shakeForce = 1.0f){
		oldCamPos = transform.position;
		StartCoroutine (shakeCamCR(shakeForce));
	}
	
	IEnumerator shakeCamCR(float shakeForce = 1.0f){
		for (int i = 0; i <= 10; i++) {
			// The integer overload of Random.Range excludes its maximum, so each axis moves by -1,
			// 0 or +1 times shakeForce, eleven times in all.
			Vector3 newPos = new Vector3(Random.Range(-1,2)*shakeForce,Random.Range(-1,2)*shakeForce,0);
			transform.position += newPos;
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(0.1f);
		// Returns to the position saved in shakeCam.
		transform.position = oldCamPos;
	}
}
