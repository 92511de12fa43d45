/*
 * Sends the player to another level: while a player-tagged collider stays in the trigger and its
 * NewPlayerControl activate value is above zero, the door asks MainGame1P on _MainScript1P to
 * change to nextLvl. isBusy latches, so the request is sent only once.
 */
using UnityEngine;

public class DoorExit : MonoBehaviour {
	private bool isBusy;

	public string nextLvl;
	
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay (Collider col) {
		
		if (col.tag == "Player") {
			int plInput = col.transform.GetComponent<NewPlayerControl>().activate;
			
			if (!isBusy && plInput > 0 && nextLvl != null) {
				isBusy = true;
				enterDoor();	
			}
		}

    }
    
	
	void enterDoor () {
		MainGame1P mainScript = GameObject.Find("_MainScript1P").GetComponent<MainGame1P>();
		mainScript.changeLvl(nextLvl);
	}
	
	
}
