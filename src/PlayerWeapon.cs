/*
 * Handles a player's fire button. After the cooldown, and when vertical input is not positive and
 * canShoot is set, a short sphere cast ahead punches and hurts every player it hits. If no punch
 * happened, it fires a shot: hitShot raycasts 0.01 s later, hurting a player or spawning sparks
 * and sending damageObject to other objects, while afterShot turns the muzzle light off after 0.05
 * s. Team and player ids come from the PlayerCtrl on the root object.
 */
using UnityEngine;
using System.Collections;

public class PlayerWeapon : MonoBehaviour {
	
	private PlayerCtrl plCtrl;
	public Animator anim;
	public ParticleEmitter muzzleFlash;
	public Light muzzleLight;
	public LineRenderer bulletTrace;
	public ParticleSystem partSparks;
	private bool isPunching;
	
	public bool canShoot = true;
	
	public float fireRate = 0.5f;
	private float nextFire;
	public int ammo = 20;
	
	[HideInInspector]
	public int startAmmo;
	
	private float yOffset;
	
	private int shootDir;
	private Vector3 gunOffset;
	private Vector3 forward;
	
	// Use this for initialization
	void Start () {
	    
		plCtrl = transform.root.GetComponent<PlayerCtrl>();
		
		anim.SetBool("armed",true);
		
		startAmmo = ammo;
	}
	
	// Update is called once per frame
	void Update () {
	
	    if ((Input.GetButtonDown(plCtrl.fireKey) && plCtrl.vertInput <= 0) && canShoot && Time.time > nextFire) {
		    // Cooldown: a shot at 3.0 s with fireRate 0.5 blocks the next until after 3.5 s.
		    nextFire = Time.time + fireRate;
			
			shootDir = 1;
			
			// shootDir is -1 when facing right and 1 otherwise, and it signs every sideways offset
			// below.
			if (plCtrl.facingRight) shootDir = -1;
			
			// The gun sits 0.3 below the top of the capsule collider's height above the transform
			// position.
			yOffset = GetComponent<CapsuleCollider>().height - 0.3f;
			
			gunOffset = new Vector3(transform.position.x,transform.position.y+yOffset,transform.position.z);
			// The punch probe is tilted 0.2*shootDir sideways and 0.3 down in local space; the
			// sphere cast has radius 0.3 and reaches 1 unit.
			forward = transform.TransformDirection(new Vector3(0.2f*shootDir, -0.3f, 1)) * 10;
			
			Debug.DrawRay(gunOffset,forward, Color.green);
			
			RaycastHit[] hitAll;
			hitAll = Physics.SphereCastAll(gunOffset, 0.3f, forward, 1f);
			
			foreach(RaycastHit hit in hitAll)
			{
                if (hit.transform.tag == "Player") {
                    anim.SetTrigger("Punching");		
					hit.transform.GetComponent<PlayerLife>().Hurt(plCtrl.teamID,22f,shootDir,gunOffset.y);
					
					isPunching = true;
					StartCoroutine("afterPunch");
                }
			}
			
			
			
			// isPunching is set in the same frame by a hit, which suppresses the shot; afterPunch
			// clears it after 0.1 s.
			if (!isPunching && canShoot) {	
				StartCoroutine("hitShot");
				
				anim.SetTrigger("Shooting");
				
				audio.Play();
				
				
				muzzleFlash.Emit();
				muzzleLight.enabled = true;
				
				
				
				StartCoroutine("afterShot");
			}
   		}
	}
	
	IEnumerator hitShot() {
		
		yield return new WaitForSeconds (0.01f);
		
		forward = transform.TransformDirection(new Vector3(0, 0, 1)) * 10;
		
		// The shot ray starts 0.15 units to the shootDir side at gun height and points straight
		// along local forward.
		gunOffset = new Vector3(transform.position.x + (0.15f*shootDir),transform.position.y + yOffset,transform.position.z);
		
		RaycastHit hit;
		
		if(Physics.Raycast(gunOffset,forward, out hit)) {
            if (hit.transform.tag == "Player") {
                // The shooter's own transform is skipped so it cannot hurt itself.
                if (hit.transform != transform) {
					hit.transform.GetComponent<PlayerLife>().Hurt(plCtrl.teamID,22f,shootDir,gunOffset.y);
				}
			} else {
				ParticleSystem sparksInst = Instantiate(partSparks,hit.point,Quaternion.Euler(0,90*shootDir,0)) as ParticleSystem;
				Destroy(sparksInst.gameObject,1);
				
				
				// Receivers of damageObject read this order: playerID, teamID, damage 22,
				// shootDir, gun height.
				float[] shootParams = new float[] {plCtrl.playerID,plCtrl.teamID,22f,shootDir,gunOffset.y};
				hit.transform.SendMessage("damageObject",shootParams,SendMessageOptions.DontRequireReceiver);
			}

		}
		
		Debug.DrawRay(gunOffset,forward, Color.green);
	}
	
	IEnumerator afterShot() {
		
		yield return new WaitForSeconds (0.05f);
		
		muzzleLight.enabled = false;
	}
	
	IEnumerator afterPunch() {
		
		yield return new WaitForSeconds (0.1f);
		
		isPunching = false;
	}
	
	public void toggleCanShoot(bool makeShoot) {
		canShoot = makeShoot;
	}
	
}
