/*
 * Pushes every rigidbody inside the trigger with a constant force on each physics step.
 */
using UnityEngine;

public class anyWaterFloat : MonoBehaviour {
	public Vector3 force = new Vector3(1,0,0);

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}

	void OnTriggerStay(Collider col)
	{
			if (col.rigidbody){
				col.rigidbody.AddForce(force);
			}
	}
}
