/*
 * Teleports a player who pushes up inside the trigger by sending changePos with goalDoor's
 * position. Both doors then run toggleBusy(false), so neither sends the player again for delay
 * seconds. goalDoor must carry a Warpdoor.
 */
using UnityEngine;
using System.Collections;

public class Warpdoor : MonoBehaviour {
	
	public Transform goalDoor;
	public float delay;
	
	public bool isBusy;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay (Collider col) {
		if (col.tag == "Player" && !isBusy && col.transform.GetComponent<NewPlayerControl>().plInput.y > 0) {
			print(transform.name);
			
			col.gameObject.SendMessage("changePos",goalDoor.position);
			
			goalDoor.transform.GetComponent<Warpdoor>().StartCoroutine("toggleBusy",false);
			StartCoroutine("toggleBusy",false);
		}
	}
	
	public IEnumerator toggleBusy(bool makeBusy) {
		// The flag holds the opposite of makeBusy now and makeBusy after delay, e.g. false keeps
		// the door busy for delay seconds, then frees it.
		isBusy = !makeBusy;
		yield return new WaitForSeconds (delay);
		isBusy = makeBusy;
	}
	

}
