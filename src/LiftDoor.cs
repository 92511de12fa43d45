/*
 * Moves a lift door along z: closeDoor returns it to its starting z, and openDoor moves it to z 6
 * only when the given floor equals its own floor field.
 */
using UnityEngine;

public class LiftDoor : MonoBehaviour {
	
	public int floor;
	
	private float posClosed;
	private float posOpen = 6;
	
	// Use this for initialization
	void Start () {
		posClosed = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void closeDoor () {
		transform.position = new Vector3(transform.position.x,transform.position.y,posClosed);
	}
	
	public void openDoor (int openFloor) {
		print("öffne Floor " + openFloor);
		if (openFloor == floor) transform.position = new Vector3(transform.position.x,transform.position.y,posOpen);
	}
	
}
