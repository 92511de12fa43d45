/*
 * Turns the rigidbody by direction degrees per second on each physics step; the default spins it
 * 100 degrees a second about y.
 */
using UnityEngine;

public class AnyRotate : MonoBehaviour {

	public int speed;
	public Vector3 direction = new Vector3(0, 100, 0);

	void Start(){
	
	}

	void Update () 
	{

	}

	void FixedUpdate ()
	{
		Quaternion deltaRotation = Quaternion.Euler(direction * Time.deltaTime);
		rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
	}
}
