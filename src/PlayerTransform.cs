/*
 * Controls how the player model looks and reacts. Each frame it casts a ray straight down from one
 * unit above the object and sets a shadow projector's far clip plane to the hit distance. On death
 * it hides the skinned mesh, gun and shadow, spawns a ragdoll as a child and pushes body parts
 * chosen by hit height; resetPlayer destroys the ragdoll and shows them again. The hide methods
 * toggle visibility and invincibility. Start must run first, because it caches the components the
 * other methods use.
 */
using UnityEngine;

public class PlayerTransform : MonoBehaviour {
	
	public bool isHiding;
	
	private PlayerCtrl plCtrl;
	private PlayerLife plLife;
	private PlayerWeapon plWeapon;
	public Transform gunTransf;
	
	public Transform ragdoll;
	private Transform myRagdoll;
	private SkinnedMeshRenderer mySkinMeshRenderer;
	public Texture myMaterial;
	
	//shadow
	public Transform dropshadowObj;
	private Projector dropshadow;
	//Shadows
	private RaycastHit shadowRayHit;
	private Vector3 rayStart;
	
	// Use this for initialization
	void Start() {
		dropshadow = dropshadowObj.GetComponent<Projector>();
		
		// Sibling components are read from the root object, so this script may sit on a child of
		// the player.
		plCtrl = transform.root.GetComponent<PlayerCtrl>();
		plLife = transform.root.GetComponent<PlayerLife>();
		plWeapon = transform.root.GetComponent<PlayerWeapon>();
		mySkinMeshRenderer = transform.FindChild("AdultMaleLowPoly").GetComponent<SkinnedMeshRenderer>();
		
		if(myMaterial != null){
			mySkinMeshRenderer.renderer.material.mainTexture = myMaterial;
		}
	}
	
	void Update(){
		//Shadow
		rayStart = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
		if (Physics.Raycast (rayStart, -Vector3.up, out shadowRayHit)) {
			Debug.DrawRay (rayStart, -Vector3.up, Color.blue);
			// Clipping at the first surface below keeps the shadow from projecting further down;
			// when nothing is hit, the last value stays.
			dropshadow.farClipPlane = shadowRayHit.distance; 
		}
	}
	
	public void killPlayer(int hitDir = 0, float hitpoint = 0){
		gunTransf.gameObject.SetActive(false);
		myRagdoll = Instantiate( ragdoll, transform.position, transform.rotation ) as Transform;
		myRagdoll.parent = transform;
		myRagdoll.name = "myRagdoll";
		
		if(myMaterial != null){
			myRagdoll.FindChild("AdultMaleLowPoly").GetComponent<SkinnedMeshRenderer>().renderer.material.mainTexture = myMaterial;
		}
		
		// Height of the hit above the player's pivot; it picks which body parts get the push.
		float hitdistY = hitpoint - transform.position.y;
		Transform rightleg;
		Transform leftleg;
		float currSpeed;
		
		currSpeed = plCtrl.horizInput;
		
		// Example: hitDir 1 and horizInput 0 give (-50, 30, 0); with horizInput 1 the x part
		// becomes -50 * 2.5 = -125.
		Vector3  hitDirection = new Vector3(50 * -hitDir * (Mathf.Abs(currSpeed) * 1.5f + 1), 30, 0);
		Vector3  hitDirPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		
		// Below 0.8 both legs get 30 percent of the force, above 1.2 the head gets 40 percent, and
		// otherwise the spine and left upper leg get 50 percent.
		if(hitdistY < 0.8f){
			rightleg = myRagdoll.FindChild("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_RightUpLeg");
			leftleg = myRagdoll.FindChild("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_LeftUpLeg").FindChild("mixamorig_LeftLeg");
			rightleg.rigidbody.AddForceAtPosition((hitDirection)*0.3f, hitDirPos, ForceMode.Impulse);
			leftleg.rigidbody.AddForceAtPosition((hitDirection)*0.3f, hitDirPos, ForceMode.Impulse);
		}
		else if(hitdistY > 1.2f){
			rightleg = myRagdoll.FindChild("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_Spine").FindChild("mixamorig_Spine1").FindChild("mixamorig_Spine2").FindChild("mixamorig_Neck").FindChild("mixamorig_Head");
			rightleg.rigidbody.AddForceAtPosition((hitDirection)*0.4f, hitDirPos, ForceMode.Impulse);
		}
		else{
			rightleg = myRagdoll.FindChild("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_Spine").FindChild("mixamorig_Spine1");
			leftleg = myRagdoll.FindChild("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_LeftUpLeg");
			rightleg.rigidbody.AddForceAtPosition((hitDirection)*0.5f, hitDirPos, ForceMode.Impulse);
			leftleg.rigidbody.AddForceAtPosition((hitDirection)*0.5f, hitDirPos, ForceMode.Impulse);
		}
		mySkinMeshRenderer.enabled = false;
		dropshadow.enabled = false;
	}
	
	public void resetPlayer(){
		print("resetPlayer");
		// The check lets a reset before any death pass without error.
		if(myRagdoll){
			Destroy(myRagdoll.gameObject);
		}
		
		mySkinMeshRenderer.enabled = true;
		dropshadow.enabled = true;
		gunTransf.gameObject.SetActive(true);
	}
	
	public void makeInvisible(bool hide = true){
		print("makeInvisible: " + hide);
		isHiding = hide;
		mySkinMeshRenderer.enabled = !hide;
		gunTransf.gameObject.SetActive(!hide);
		plWeapon.canShoot = !hide;
		plCtrl.canMove = !hide;
		plLife.invincible = hide;
	}
	/// <summary>
	/// Unlike makeInvisible, this leaves canShoot and canMove unchanged.
	/// </summary>
	public void makeInvisibleScripted(bool hide = true){
		print("makeInvisibleScripted: " + hide);
		isHiding = hide;
		mySkinMeshRenderer.enabled = !hide;
		gunTransf.gameObject.SetActive(!hide);
		plLife.invincible = hide;
	}
	
}
