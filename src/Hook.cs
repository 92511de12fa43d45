/*
 * Carries a player up a line. OnTriggerStay attaches a player who pushes up past the deadzone with
 * a new CharacterJoint and marks the hook busy. Update then drives the rigidbody upward until it
 * nears lineBase, where it pauses, throws the rider off and starts unpause. When idle and
 * unpaused, the hook sinks back to its starting height. FixedUpdate redraws the rope between the
 * hook and lineBase each physics step, and a hook with hookDownSec above zero starts parked at the
 * top until that delay passes.
 */
using UnityEngine;
using System.Collections;

public class Hook : MonoBehaviour {
	
	public bool isBusy;
	public bool paused;

	private Vector3 hookStartPos;
	
	public float speed = 7f;
	public float lineWidth = 0.2f;
	
	
	/// <summary>
	/// Vertical input threshold: input above it grabs the hook, and input below it releases the
	/// rider.
	/// </summary>
	private float deadzone = 0.8f;
	
	private CharacterJoint playerJoint;
	public Transform actPlayer;
	private LineRenderer my_linerender;
	public Transform lineBase;
	
	private float timeSoFar;
	public int hookDownSec;
	
	
	// Use this for initialization
	void Start () {
		timeSoFar = Time.time;
		hookStartPos = transform.position;
		
		my_linerender = transform.GetComponent<LineRenderer>();
		
		// A timed hook starts paused just 0.3 below lineBase; Update clears the pause once
		// hookDownSec seconds have passed since Start.
		if (hookDownSec > 0) {
			paused = true;
			transform.position = new Vector2(lineBase.position.x,lineBase.position.y - 0.3f);	
		}
		
		if (GameObject.Find("_MainScript") != null) {
			// Volume is multiplied by the volSnd of whichever main script exists; if both exist,
			// both factors apply.
			audio.volume *= GameObject.Find("_MainScript").GetComponent<MainGame>().volSnd;
			
		}
		
		if (GameObject.Find("_MainScript1P") != null) {
			audio.volume *= GameObject.Find("_MainScript1P").GetComponent<MainGame1P>().volSnd;
		}
	}
	
	void FixedUpdate () {
		my_linerender.SetWidth(lineWidth,lineWidth);
		my_linerender.SetPosition(1,lineBase.position);
		my_linerender.SetPosition(0,transform.position);
	}
	
	// Update is called once per frame
	void Update () {
	
		if (isBusy) {
			if (actPlayer != null) {
				// The rider is dropped as soon as vertical input falls below the deadzone, so the
				// player must keep holding up to ride.
				if (actPlayer.GetComponent<NewPlayerControl>().plInput.y < deadzone)
				exitPlayer(actPlayer);
			}
			
			// Coming within 2 units of lineBase counts as reaching the top; the paused flag makes
			// the stop, the 2 s unpause and the throw-off happen once per ride.
			if (transform.position.y > lineBase.position.y - 2) {
				
				audio.Stop();
				
				if (!paused) {
					
					
					StartCoroutine("unpause");	
					
					paused = true;
					
					exitPlayer(actPlayer,true);
				}
			}
			
			
			if (transform.position.y < lineBase.position.y - 1) {
				// Velocity is scaled by Time.deltaTime*100, e.g. speed 7 at a 0.02 s frame gives
				// 14 upward; the climb stops 1 unit below lineBase.
				rigidbody.velocity = new Vector3(rigidbody.velocity.x,speed *	Time.deltaTime*100,0);
			} else {
				rigidbody.velocity = Vector3.zero;
			}
			
		} else if (!paused) {
			
			
			if (transform.position.y > hookStartPos.y) {
				// The descent uses a factor of -50, half the climb rate, e.g. 7 at 0.02 s gives
				// -7, and stops at the start height.
				rigidbody.velocity = new Vector3(0,speed * Time.deltaTime*-50,0);
			} else {
				rigidbody.velocity = Vector3.zero;
				
				audio.Stop();
			}
		}
		
		if (actPlayer != null) {
			if (actPlayer.GetComponent<NewPlayerControl>().plInput.y < deadzone)
				exitPlayer(actPlayer);
		}
			 
		// Only unpauses a timed hook; it compares against the time Start ran, so it triggers once
		// that delay has passed. The pause after a ride is left to unpause.
		if (hookDownSec > 0 && Time.time > hookDownSec+timeSoFar && paused && !isBusy) {
			paused = false;
			
		}
		
	}
	
	/// <summary>
	/// Acts only while there is a rider: it launches the player with force (forward.z*8000, 10000,
	/// 0), detaches the joint, destroys it and clears actPlayer so the hook can be grabbed again.
	/// </summary>
	void exitPlayer(Transform player, bool addforce = false) {
		if (actPlayer != null) {
			player.rigidbody.AddForce(player.transform.forward.z*8000,10000,0);
		
			playerJoint.connectedBody = null;
	
			Destroy(GetComponent<CharacterJoint>());
			actPlayer = null;
		}
	}
	
	/// <summary>
	/// Runs 2 s after the top is reached; it clears both flags so the hook can sink and be grabbed
	/// again.
	/// </summary>
	IEnumerator unpause() {
		yield return new WaitForSeconds (2);
		
		paused = false;
		isBusy = false;
	}
	
    void OnTriggerStay (Collider col) {
		if (col.tag == "Player") {
			if (!paused) {
            	if (col.transform.GetComponent<NewPlayerControl>().plInput.y > deadzone && !isBusy && actPlayer == null) {
					
					if (!audio.isPlaying) {
	            		audio.Play();	
					}
					
					isBusy = true;
	            		
					actPlayer = col.transform;
	            		
					playerJoint = gameObject.AddComponent<CharacterJoint>();
					playerJoint.connectedBody = col.transform.rigidbody;
	            
			    	
			    	playerJoint.autoConfigureConnectedAnchor = false;
			    	playerJoint.connectedAnchor = new Vector3(0,1,0);
		    	}
			} else {
				// While the hook is paused, a player touching it is pushed off if they are still
				// attached.
				exitPlayer(col.transform, true);
			}
		}
        
    }
    
    void OnTriggerExit (Collider col) {
        
        
        if (col.tag == "Player") {
			
        }
    }
	
}
