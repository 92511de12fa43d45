using UnityEngine;

public class MC_AutoRotate : MonoBehaviour
{
	public Vector3 rotation;
	
	// Update is called once per frame
	void Update ()
	{
		// Degrees per second; deltaTime makes spin rate independent of frame rate.
		transform.Rotate(rotation * Time.deltaTime);
	}
}
