/*
 * Swings a door through its rigidbody: FixedUpdate slerps doorRigid toward rotGoal, and toggleDoor
 * picks the open or closed goal, flips isOpen and starts pauseDoor. After pauseTime, pauseDoor
 * plays the closing sound if the door closed and clears isBusy. Touch-triggered doors open when a
 * player enters and close when the enter/exit counter returns to zero. checkSphere rechecks every
 * second and forces the door shut when no player is near. The side the player enters from sets the
 * swing direction; other doors open through activMsg, and remote-controlled ones through
 * remoteMsg.
 */
using UnityEngine;
using System.Collections;

public class SnapDoor : MonoBehaviour {
	public bool isOpen;
	public bool opensToLeft;
	public bool touchTriggered = true;
	
	public float pauseTime = 0.4f;
	
	public float speed = 2f;
	
	Vector3 eulerAngleVelocity = new Vector3(0, 100, 0);
	
	Quaternion rotGoalOpened;
	/// <summary>
	/// Closed is 90 degrees about y; open is 0 or 180 depending on opensToLeft.
	/// </summary>
	Quaternion rotGoalClosed = Quaternion.Euler(0,90,0);
	Quaternion rotGoal;
	
	private bool isBusy;
	
	public int nrActColls = 0;
	
	public Rigidbody doorRigid;
	
	public bool remoteCtrl;
	
	public AudioClip[] audioClips;
	private AudioSource[] audioSources;
	
	private float globVol;
	// Use this for initialization
	void Start () {
		
		if (GameObject.Find("_MainScript") != null) {
			globVol = GameObject.Find("_MainScript").GetComponent<MainGame>().volSnd;
			
		}
		
		if (GameObject.Find("_MainScript1P") != null) {
			globVol = GameObject.Find("_MainScript1P").GetComponent<MainGame1P>().volSnd;
		}
		
		
		audioSources = new AudioSource[audioClips.Length];
		
		for (int i = 0; i < audioClips.Length; i++) {
			GameObject newPlayer = new GameObject("AudioPlayer");
			newPlayer.transform.parent = gameObject.transform;
			audioSources[i] = newPlayer.AddComponent("AudioSource") as AudioSource;
			audioSources[i].clip = audioClips[i];
			
			newPlayer.transform.position = transform.position;
			
			audioSources[i].rolloffMode = AudioRolloffMode.Linear;
			
			audioSources[i].volume *= globVol;
			
		}
		
		// At least two clips are needed: index 0 sounds on opening, and index 1 after a close, at
		// 0.3 of the global volume.
		audioSources[1].volume = 0.3f * globVol;
		
		
		// Doors marked open start closed and toggle open silently.
		if (isOpen) {
			setDoorDirection();
			
			
			rotGoal = rotGoalOpened;
			isOpen = false;
			toggleDoor(false);
		}
	}
	
	public void activMsg (int horizInput) {
		
		// Only a door that is neither touch-triggered nor remote responds here; isBusy blocks
		// repeats until pauseDoor ends.
		if (horizInput > 0 && !isBusy && !touchTriggered && !remoteCtrl) {
			isBusy = true;
			toggleDoor(true);
		}
		
	}
	
	void FixedUpdate() {
		if (doorRigid.rotation != rotGoal) {
			// Each physics step covers deltaTime*speed of the remaining angle, e.g. 0.02*2 gives
			// 4%, so the swing eases out.
			doorRigid.rotation = Quaternion.Slerp (doorRigid.rotation, rotGoal, Time.deltaTime * speed);
			
		}

	}

	void toggleDoor(bool playSnd = true) {
		
		if (remoteCtrl) {
			// Remote doors recompute the open rotation from opensToLeft on every toggle.
			setDoorDirection();
			
		}
		
		if (isOpen) {
			rotGoal = rotGoalClosed;
		} else {
			rotGoal = rotGoalOpened;
		}
		
		
		if (playSnd) {
			if (!isOpen){
				audioSources[0].Play();	
			}
		}
		
		isOpen = !isOpen;
		
		// The string overload passes playSnd as the single coroutine argument.
		StartCoroutine("pauseDoor",playSnd);
		
	}

	IEnumerator pauseDoor(bool playSnd = true) {
		yield return new WaitForSeconds (pauseTime);
		
		if (playSnd) {
			if (!isOpen){
				audioSources[1].Play();	
			}
		}
		
		
		isBusy = false;
	}

	    
	void OnTriggerEnter (Collider col) {
        if (col.transform.tag == "Player") {
			// A player on the left opens the door to 0 degrees and a player on the right to 180;
			// an equal x keeps the last direction.
			if (col.transform.position.x < transform.position.x) {
				opensToLeft = false;
				setDoorDirection();
			} else if (col.transform.position.x > transform.position.x){
				opensToLeft = true;
				setDoorDirection();
			}
			
			if (touchTriggered && !isOpen && !remoteCtrl) {
				toggleDoor(true);
			}
			
			// Each entry also starts another checkSphere loop.
			nrActColls += 1;
			StartCoroutine("checkSphere");
		}
    }
    
    
    
    void OnTriggerExit (Collider col) {    
        if (col.transform.tag == "Player" && !remoteCtrl) {
			
			// The counter is kept from going below zero.
			if (nrActColls > 0) nrActColls -= 1;
			
			if (touchTriggered && isOpen && nrActColls == 0) {
				toggleDoor(true);
			}
			
			StartCoroutine("checkSphere");
        }
    }
    
    void setDoorDirection() {
    	
    	if (opensToLeft) rotGoalOpened = Quaternion.Euler(0, 180, 0);
    	else rotGoalOpened = Quaternion.Euler(0, 0, 0);
    }
    
    IEnumerator checkSphere() {
		yield return new WaitForSeconds (1);
		
		print ("count");
		int nrPlayers = 0;
		
		// After 1 s, players within radius 3 are counted; with none, the door is forced shut
		// silently and the counter reset, else they are counted again a second later.
		Collider[] colliders = Physics.OverlapSphere(transform.position, 3);
        
        foreach (Collider hit in colliders) {
            
            if (hit.tag == "Player") nrPlayers += 1;
            
        }
        
        // isOpen is forced true so toggleDoor picks the closed goal even if the door is already
        // closed; remote doors just stop checking.
        if (nrPlayers == 0 && !remoteCtrl) {
        	nrActColls = 0;
        	isOpen = true;
        	toggleDoor(false);
        	StopCoroutine("checkSphere");
        } else if (nrPlayers > 0) {
        	StartCoroutine("checkSphere");
        }
    }
    
    public void remoteMsg() {
    	toggleDoor();
    }
}
