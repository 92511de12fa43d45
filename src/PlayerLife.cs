/*
 * Holds the player's health, applies hits and runs the kill and respawn sequence. Start gives each
 * clip its own child AudioSource; index 0 plays on a hit and index 1 plays 0.3 s after a kill. A
 * kill locks movement and shooting, then either hands over to the ragdoll or resets directly;
 * resetPlayer restores the player and releases the locks.
 */
using UnityEngine;
using System.Collections;

public class PlayerLife : MonoBehaviour
{
	public float health = 100f;
	[HideInInspector]
	public float setHealth;
	[HideInInspector]
	public bool invincible;
	[HideInInspector]
	public bool killed;
	
	public AudioClip[] audioClips;
	private AudioSource[] audioSources;
	
	private MainGame mainScript;
	private PlayerCtrl plCtrls;
	private PlayerGames plGames;
	private PlayerTransform plTrans;
	private PlayerWeapon plWeapon;
	
	void Start ()
	{
		plCtrls = transform.root.GetComponent<PlayerCtrl> ();
		plGames = transform.root.GetComponent<PlayerGames> ();
		plTrans = transform.root.GetComponent<PlayerTransform> ();
		plWeapon = transform.root.GetComponent<PlayerWeapon> ();
		mainScript = GameObject.Find ("_MainScript").GetComponent<MainGame> ();
		audioSources = new AudioSource[audioClips.Length];
		for (int i=0; i< audioClips.Length; i++) {
			GameObject playerObject = new GameObject ("AudioPlayer");
			playerObject.transform.parent = gameObject.transform;
			playerObject.transform.position = gameObject.transform.position;
			audioSources [i] = playerObject.AddComponent ("AudioSource") as AudioSource;
			audioSources [i].clip = audioClips [i];
			playerObject.transform.position = transform.position;
			audioSources [i].rolloffMode = AudioRolloffMode.Linear;
		}
		// oneShotKiller drops health to 1, so any hit kills; setHealth keeps the value that is
		// restored on respawn.
		if (mainScript.oneShotKiller) {
			health = 1f; 
		}
		setHealth = health;
	}
	
	void Update ()
	{
	
	}
	
	public void Hurt (int killerID, float damage = 22, int hitDir = 0, float hitpoint = 0f)
	{
		// At 100 health with the default 22 damage, four hits leave 12, and the fifth takes health
		// to -10 and kills.
		if (!invincible && !killed) {
			health -= damage;

			audioSources[0].Play();
		}
		if (health <= 0 && !killed) {
			killPlayer(killerID, hitDir, hitpoint);
		}
		if(!killed)
			updateHealthbar ();
	}
	public void killPlayer(int killerID = 0, int hitDir = 0, float hitpoint = 0){
		print("killed by Player " + killerID + " / dir: " + hitDir + " / hitpoint: " + hitpoint);
		rigidbody.isKinematic = true;
		transform.GetComponent<CapsuleCollider>().enabled = false;
		plCtrls.canMove = false;
		plWeapon.canShoot = false;
		
		health = 0;
		updateHealthbar ();
		
		bool suicide = false;
		// A killerID of -2 or lower skips the ragdoll and resets after 0.1/10 = 0.01 s.
		if(killerID > -2) {
			plTrans.killPlayer(hitDir, hitpoint);
		}
		else {
			StartCoroutine(resetPlayer (0.1f));
		}
		// Zero or negative IDs count as suicide, credited to the player's own team.
		if (killerID <= 0) {
			suicide = true;
			killerID = plCtrls.teamID;
		}
		
		// The killed flag lets scoring, laptop loss and the bomb happen only once per death.
		if (!killed) {
			if (killerID != plCtrls.teamID ||
			    (killerID == plCtrls.teamID && suicide)) {
				mainScript.setKills (killerID, suicide);
			}
			killed = true;
			plGames.loseLaptop ();
			if (plGames.hasBomb && transform.root.FindChild ("Armature").FindChild ("mixamorig_Hips").FindChild ("mixamorig_Spine").Find ("Bomb")) {
				transform.root.FindChild ("Armature").FindChild ("mixamorig_Hips").FindChild ("mixamorig_Spine").Find ("Bomb").GetComponent<Timebomb> ().explode ();
			}
		}
		
		StartCoroutine ("waitAfterKill");
	}
	
	IEnumerator waitAfterKill(){
		yield return new WaitForSeconds (0.3f);
		audioSources [1].Play ();
	}
	
	public void RagdollLanded (float startReset = 2f)
	{
		StartCoroutine (resetPlayer (startReset));
	}
	
	public IEnumerator resetPlayer (float resetTime = 1f)
	{
		// The wait is a tenth of resetTime, so RagdollLanded's default of 2 gives 0.2 s.
		yield return new WaitForSeconds (resetTime/10);
				plWeapon.ammo = plWeapon.startAmmo;
				health = setHealth;
				updateHealthbar ();
				transform.position = plCtrls.plPosStart;
				plCtrls.anim.SetFloat ("Speed", 0);
				plCtrls.anim.SetBool ("armed", true);
		plTrans.resetPlayer ();
				transform.GetComponent<CapsuleCollider> ().enabled = true;
				rigidbody.isKinematic = false;
		// Next come 0.5 s vulnerable and 0.5 s invincible; Hurt stays ignored throughout because
		// killed is cleared only at the end.
		yield return new WaitForSeconds (0.5f);
		
		invincible = true;
		
		yield return new WaitForSeconds (0.5f);
		plCtrls.canMove = true;
		killed = false;

		invincible = false;
		plWeapon.canShoot = true;
	}

	void updateHealthbar(){
	}
}
