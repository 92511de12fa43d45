/*
 * Gives an object health that hits lower through damageObject. Start creates one child audio
 * source per clip: clip 0 plays on a hit the object survives, and clip 1 plays on its death. At
 * zero health the object may explode and spawn debris and a particle effect. It then either
 * respawns at its start position after respawnSec or is destroyed, waiting for the death sound to
 * finish when there is one.
 */
using UnityEngine;
using System.Collections;

public class anyGetDamage : MonoBehaviour {
	public bool explodeOnDeath;	
	public float health;
	public float respawnSec;
	public MeshRenderer optionalMesh;
	public MeshRenderer spawnPiece;
	public ParticleSystem partSys;
	public float spawnPieceLifetime = 2;
	public int minSpawnCount = 1;
	public int maxSpawnCount = 1;

	
	private Vector3 startPos;
	private float oldHealth;
	private MainFX fxScript;
	public AudioClip[] audioClips;
	private AudioSource[] audioSources;
	private float globVol;	
	
	void Start () 
	{
		startPos = transform.position;
		oldHealth = health;
		if (GameObject.Find("_MainScript") != null){
			fxScript = GameObject.Find ("_MainScript").GetComponent<MainFX>();
		}		
		if (GameObject.Find("_MainScript1P") != null){
			fxScript = GameObject.Find ("_MainScript1P").GetComponent<MainFX>();
		}
		// Needs one of the main script objects in the scene.
		globVol = fxScript.globVol;
		// A mesh on this object replaces whatever optionalMesh was set.
		if (transform.GetComponent<MeshRenderer>() != null){
			optionalMesh = transform.GetComponent<MeshRenderer>();
		}
		if (audioClips.Length > 0) {
			audioSources = new AudioSource[audioClips.Length];
		    for (int i = 0; i < audioClips.Length; i++){
				GameObject aPlayer = new GameObject("AudioPlayer");
				aPlayer.transform.parent = gameObject.transform;
				audioSources[i] = (AudioSource)aPlayer.AddComponent("AudioSource");
				audioSources[i].clip = audioClips[i];
				aPlayer.transform.position = transform.position;
				audioSources[i].rolloffMode = AudioRolloffMode.Linear;
				audioSources[i].volume *= globVol;
			}
		}
	}
	
	public void damageObject(float[] shootParams) {
		float damagePoints = shootParams[2];
		// Zero or negative damage, as gapKill sends, skips health: the object is hidden for
		// respawn when respawnSec is above zero and destroyed otherwise.
		if (damagePoints > 0){
			health -= damagePoints;
			if (health <= 0){
				if (audioClips.Length > 1 && audioSources[1] != null) {
					audioSources[1].Play();
				}
				if (explodeOnDeath){	
					fxScript.explode(transform.position,0);
				}		
				if (respawnSec > 0){
					collider.enabled = false;
					optionalMesh.enabled = false;
					StartCoroutine("replaceObj");					
				} else if (respawnSec == 0){
					if (audioClips.Length > 1 && audioSources[1] != null) {
						transform.GetComponent<MeshRenderer>().enabled = false;
						collider.enabled = false;
						Invoke ("timedDestroy", audioClips[1].length);
					}else{ 
						Destroy(transform.gameObject);
					}
				}
				if (spawnPiece != null && minSpawnCount > 0){
					// The integer Random.Range excludes its max, hence the +1: a min of 1 and a
					// max of 3 give 1 to 3 pieces.
					int spawnCount = Random.Range(minSpawnCount,maxSpawnCount+1);
					for (int i = 0;i < spawnCount;i++){
						MeshRenderer spawnInst = Instantiate(spawnPiece, transform.position, Random.rotation) as MeshRenderer;
						if (spawnPieceLifetime > 0){
							Destroy(spawnInst.gameObject,spawnPieceLifetime);
						}
					}
				}else if (respawnSec <= 0 && audioClips.Length > 1 && audioSources[1] != null) {
					transform.GetComponent<MeshRenderer>().enabled = false;
					collider.enabled = false;
					Invoke ("timedDestroy", audioClips[1].length);
				}else if (respawnSec <= 0){ 
					Destroy(transform.gameObject);
				}
				if (partSys != null){
					ParticleSystem partSysInst = Instantiate(partSys,transform.position,transform.localRotation) as ParticleSystem;
					Destroy(partSysInst.gameObject,3);
				}
			}else{
				if (audioClips.Length > 0 && audioSources[0] != null) {
					audioSources[0].Play();
				}
			}
		}else if (respawnSec > 0){
			collider.enabled = false;
			optionalMesh.enabled = false;
			StartCoroutine("replaceObj");					
		}else{ 
			Destroy(transform.gameObject);
		}
	}
	
	public IEnumerator replaceObj () {
		// Health is restored at once, while the object stays hidden for respawnSec.
		health = oldHealth;
		yield return new WaitForSeconds(respawnSec);
		// The object comes back at its start position with no velocity.
		rigidbody.velocity = Vector3.zero;
		collider.enabled = true;
		optionalMesh.enabled = true;
		transform.position = startPos;
	}
	private void timedDestroy(){
		Destroy(transform.gameObject);
	}
}
