/*
 * Sets off an explosion effect at this object's position through the MainFX on the main script
 * object. It fires after timerSec or when Explode is called, and can then remove the object.
 */
using UnityEngine;
using System.Collections;

public class anyExplode : MonoBehaviour {
    private MainFX fxScript;
    public bool destroyThisAfterBoom;
    public float timerSec;
    public int killerID;

	void Start () 
	{
		if (GameObject.Find("_MainScript") != null){
			fxScript = GameObject.Find ("_MainScript").GetComponent<MainFX>();
		}		
		// If both script objects exist, the one-player script is used.
		if (GameObject.Find("_MainScript1P") != null){
			fxScript = GameObject.Find ("_MainScript1P").GetComponent<MainFX>();
		}
		if (timerSec > 0){
			StartCoroutine("startTimer");
		}
	}

	void Update () 
	{

	}

	IEnumerator startTimer(){
		yield return new WaitForSeconds(timerSec);
		Explode ();
	}

	public void Explode(){
		fxScript.explode(transform.position,killerID);
		if (destroyThisAfterBoom){
			Destroy(transform.gameObject);
		}
	}

	public void setKillerID(int getID){
		killerID = getID;
	}

	void OnCollisionStay(Collision col) {
	}
}
