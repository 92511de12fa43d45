/*
 * Controls a ragdoll's lifetime and impact sounds. Collisions count only after 3 s; the first
 * contact after that schedules deletion in 4 s. If contact has not stopped the fallback by 4 s, it
 * schedules deletion in 2 s. Deletion destroys the root object unless gameOver was called. Each
 * moving impact plays a sound, sends stopScream upward and checks 0.6 s later for the game-over
 * splash.
 */
using UnityEngine;
using System.Collections;

public class Ragdoll : MonoBehaviour {
	
	public bool collActive = false;
	
	private bool gameover;
	
	private bool sentMsg;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("startCollider");
		StartCoroutine("fallbackReset");
	}
	
	IEnumerator startCollider() {
		yield return new WaitForSeconds (3);
		collActive = true;
	}
	
	void OnCollisionStay(Collision col)
	{
		if (collActive) {
			StopCoroutine("fallbackReset");
			collActive = false;
			
			Invoke("deleteRagdoll",4);
        }
        
	}
	
	IEnumerator fallbackReset() {
		yield return new WaitForSeconds (4);
		if (collActive) {
			StopCoroutine("startCollider");
			collActive = false;
			
			Invoke("deleteRagdoll",2);
        }
	}
	
	public void gapKillSender() {
		Invoke("deleteRagdoll",0);	
	}
	
	void OnCollisionEnter(Collision col)
	{
        if(rigidbody.velocity.magnitude > 0) {
			audio.Play();
			
			Invoke("sendCollision", 0.6f);
			
			
			transform.SendMessageUpwards("stopScream",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	
	void deleteRagdoll() {
		if (!gameover) Destroy (transform.root.gameObject);
	}
	
	public void gameOver() {
		gameover = true;
	}
	
	
	void sendCollision() {
		// Only in game over with time scaled and the body nearly at rest (speed under 0.45), and
		// only once, MainGame swaps gameoverCR for gameoverSplash.
		if (gameover && Time.timeScale != 1) {
			
			if (rigidbody.velocity.magnitude < 0.45f && !sentMsg) {
			    					
				if (GameObject.Find("_MainScript") != null) {
					sentMsg = true;
					GameObject.Find("_MainScript").GetComponent<MainGame>().StopCoroutine("gameoverCR");
					GameObject.Find("_MainScript").GetComponent<MainGame>().StartCoroutine("gameoverSplash");
				}
			}
		}
	}
	
	public void setVolume(float globVol) {
		audio.volume = globVol;
	}
	
}
