/*
 * Plays this object's sound when it hits anything not tagged Player at a speed above 3, with the
 * volume scaled by the global sound setting.
 */
using UnityEngine;

public class anyHitSound : MonoBehaviour {

	void Start () 
	{
		audio.rolloffMode = AudioRolloffMode.Linear;
		if (GameObject.Find("_MainScript") != null){
			audio.volume *= GameObject.Find ("_MainScript").GetComponent<MainGame>().volSnd;
		}		
		if (GameObject.Find("_MainScript1P") != null){
			audio.volume *= GameObject.Find ("_MainScript1P").GetComponent<MainGame1P>().volSnd;
		}
	}

	void Update () 
	{
	
	}

    void OnCollisionEnter(Collision col) {
		if (rigidbody.velocity.magnitude > 3 && col.transform.tag != "Player"){
			audio.Play ();
		}
    }
}
