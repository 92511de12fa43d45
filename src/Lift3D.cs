/*
 * Moves a lift between floors. Start reads floor heights from the active children of Waypoints,
 * sorted so index 0 is the lowest floor, then removes that object and builds one child AudioSource
 * per clip. gotoFloor, reached through activMsg or switchOn, sets the target height and direction.
 * Update smooth-damps toward the target and calls stopLift once the lift crosses it. Doors get
 * closeDoor on departure and openDoor with the floor index on arrival. Colliders tagged Player or
 * Enemy are parented to the lift while inside its trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lift3D : MonoBehaviour {

    public float speed = 2f;
    
    public float pauseTime = 0.4f;
    
    public Transform[] doors;
	
    public int actFloor;
    
    private PlayerCtrl playerCtrl;
    
    private string getVertAxis;
    
    public List<float> floorPosY = new List<float>();
    
    /// <summary>
    /// Added to every waypoint height to get the lift's own y for that floor.
    /// </summary>
    private float yOffset = 1.1f;

    private float newY;
    
    public int direction = 0;
    
    private bool isBusy;
    
    public AudioClip[] audioClips;
    private AudioSource[] audioSources;
    
    private float globVol;
    
	private Vector3 currentVelo = Vector3.zero;


    // Use this for initialization
    void Start () {
    	
    	foreach (Transform item in transform.Find("Waypoints")) {
    		
    		// Only active waypoints become floors; sorting makes the floor index rise with height
    		// whatever the child order.
    		if (item.gameObject.activeSelf) floorPosY.Add(item.position.y);
    		
    	}
    	floorPosY.Sort();
    	
    	Destroy(transform.Find("Waypoints").gameObject);
    	
    	
    	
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
		
		// At least three clips are needed: index 0 is the door-open sound, index 1 the door-close
		// sound and index 2 the travel loop.
		audioSources[2].loop = true;
		
		
		// Snaps to the starting floor; converting the Vector2 sets z to 0.
		transform.position = new Vector2(transform.position.x,floorPosY[actFloor]+yOffset);
		
		if (doors.Length > 0) {
			audioSources[0].Play();
			foreach (Transform door in doors) {
				door.SendMessage("openDoor", actFloor, SendMessageOptions.DontRequireReceiver);
			}
		}
    }
    
    
    // Update is called once per frame
    void Update () {
        if (direction == 1) {
			if (transform.position.y > newY) {	
				stopLift();
			}
			
			
		} else if (direction == -1) {
			if (transform.position.y < newY) {	
				
				stopLift();
			}
		}
		
		// The lift aims one unit past newY so it is still moving when it crosses newY, where
		// Update stops it; the smooth time is 10/speed, e.g. 5 s at speed 2.
		if (direction != 0) transform.position = Vector3.SmoothDamp(transform.position, new Vector2(transform.position.x,newY+(1*direction)), ref currentVelo, 10 / speed);
    }
	
	/// <summary>
	/// Negative input goes down one floor and positive input up one, each bounded by the end
	/// floors; zero does nothing.
	/// </summary>
	public void activMsg(int horizInput) {
			if (horizInput < 0 && actFloor > 0) {
				int nf = actFloor - 1;
				gotoFloor(nf);
			} else if (horizInput > 0 && actFloor < floorPosY.Count-1) {
				int nf = actFloor + 1;
				gotoFloor(nf);
			}
	}
	
	public void switchOn (float floorNr) {
		
		// The float is floored, e.g. 2.7 selects floor 2; it must be a valid index into floorPosY.
		int newFloor = Mathf.FloorToInt(floorNr); 
		gotoFloor(newFloor);
	}
	
	public void gotoFloor(int newFloor) {
		// Requests are ignored while the lift moves or when it is already at that floor.
		if (rigidbody.velocity.y == 0 && direction == 0 && actFloor != newFloor) {
		
			if (doors.Length > 0) {
				
				audioSources[1].Play();
				foreach (Transform door in doors) {
					door.SendMessage("closeDoor", SendMessageOptions.DontRequireReceiver);
				}
			}
		
			newY = floorPosY[newFloor]+yOffset;
			
			int dir;
			
			
			// Direction comes from the current height, e.g. y 3.1 with a target of 6.1 gives 1.
			if (transform.position.y < newY) {
				dir = 1;
			} else {
				dir = -1;
			}
			
			
			// actFloor changes at departure, so stopLift opens the doors of the destination floor.
			actFloor = newFloor;
			direction = dir;
			
			audioSources[2].Play();
			
		}
	}
	
	public void stopLift() {
        
		
		audioSources[2].Stop();
		
		direction = 0;
		
		if (doors.Length > 0) {
			
			audioSources[0].Play();
			
			foreach (Transform door in doors) {
				door.SendMessage("openDoor", actFloor, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	
	

    void OnTriggerEnter (Collider col) {
		if (col.tag == "Player" || col.tag == "Enemy") {
			// Riders are parented so they move with the lift, with interpolation off until
			// OnTriggerExit restores it.
			col.transform.parent = transform;
			col.rigidbody.interpolation = RigidbodyInterpolation.None;
			
			// A collider that enters below the lift's origin while the lift descends gets Kill(0)
			// on its NewPlayerControl.
			if (col.transform.position.y < transform.position.y && direction == -1) {
				col.GetComponent<NewPlayerControl>().Kill(0);
				

			}
		}
    }
    
    void OnTriggerExit (Collider col) {
        
        
        if (col.tag == "Player" || col.tag == "Enemy") {
			col.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			col.transform.parent = null;
        }
    }
    
}
