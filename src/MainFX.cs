/*
 * Plays an explosion. explode stores the position and killer ID in fields, then explodeCo shakes
 * whichever cameras exist and spawns the particle and light prefabs. It kills tagged players and
 * enemies within radius when no Architecture collider blocks the line to them, and gives other
 * colliders delayed damage. After that it plays the sound and pushes rigidbodies outward. Start
 * sets the volume and builds one child AudioSource per clip, and audioSources[0] is the explosion
 * sound, so audioClips needs at least one entry.
 */
using UnityEngine;
using System.Collections;

public class MainFX : MonoBehaviour {

	public ParticleSystem partExplode, partExplodePieces, partSmoke;
	public Light explodeLight;
	public float radius = 5.0F;
	public float power = 2000.0F;
	public float globVol = 0.5f;
	private int killerID;
	private Vector3 explosionPos;
	public AudioClip[] audioClips;
	private AudioSource[] audioSources;
	private Camera mainCam;
	private Vector3 firstCamPos;
	private float shakeForce = 1f;
	private int nrObjRadius;
	private RaycastHit hit;
	
	void Start () {
		if(GameObject.Find("_MainScript") != null) {
			globVol = GameObject.Find("_MainScript").GetComponent<MainGame>().volSnd;
		}
		// Read second, so if both main scripts exist the single-player volume wins.
		if(GameObject.Find("_MainScript1P") != null) {
			globVol = GameObject.Find("_MainScript1P").GetComponent<MainGame1P>().volSnd;
		}

		audioSources = new AudioSource[audioClips.Length];
		for(int i = 0;i<audioClips.Length;i++){
			GameObject go = new GameObject("AudioPlayer");
			go.transform.parent = gameObject.transform;
			audioSources[i] = go.AddComponent("AudioSource") as AudioSource;
			audioSources[i].clip = audioClips[i];
			go.transform.position = transform.position;
			audioSources[i].rolloffMode = AudioRolloffMode.Linear; //Nur auf diese Weise wird der Sound an die GO angehängt
		}
		// Only the first source is scaled by the global volume.
		audioSources[0].volume = 0.4f * globVol;

	}
	
	/// <summary>
	/// explosionPos is a shared field that the damageObj coroutines read later, so a second call
	/// within 0.4 s moves the point they trace from.
	/// </summary>
	public void explode(Vector3 explPos, int getID = 0) {
		explosionPos = explPos;
		killerID = getID;
		StartCoroutine("explodeCo");
	}

	private IEnumerator explodeCo() {
		if(GameObject.Find("_MainCam") != null) {
			GameObject.Find("_MainCam").SendMessage("shakeCam", shakeForce, SendMessageOptions.DontRequireReceiver);
		}
		if(GameObject.Find("Cam 1P") != null) {
			GameObject.Find("Cam 1P").SendMessage("shakeCam", shakeForce, SendMessageOptions.DontRequireReceiver);
		}
		Instantiate(partExplode, explosionPos, Quaternion.Euler(new Vector3(90, 0,0)));
		Instantiate(partExplodePieces, explosionPos, Quaternion.Euler(new Vector3(270, 0,0)));
		Instantiate(partSmoke, explosionPos, Quaternion.Euler(new Vector3(90, 0 ,0)));
		Instantiate(explodeLight, explosionPos, Quaternion.Euler(new Vector3(0, 0 ,0)));
		//objekte in radius ausmachen, enemies töten
		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
		for (nrObjRadius = 0; nrObjRadius < colliders.Length; nrObjRadius++) { //Schaue jeden Schuss einzeln an
			if(colliders[nrObjRadius].transform.tag == "Player" || colliders[nrObjRadius].transform.tag == "Enemy") {
				// A hit on the Architecture layer means a wall shields the target. Tagged objects
				// must carry NewPlayerControl.
				if(!Physics.Linecast(explosionPos, colliders[nrObjRadius].transform.position, out this.hit, 1 << LayerMask.NameToLayer("Architecture"))) {
					colliders[nrObjRadius].transform.GetComponent<NewPlayerControl>().Kill(killerID);
				}
			}
			//schaden an zerstörbarem zeug
			else {
				StartCoroutine(damageObj(colliders[nrObjRadius]));
			}
		}
		// Yields once, so the sound and physics push come after the kills.
		yield return new WaitForSeconds(0);
		audioSources[0].Play();
		//explosionskraft an rigidbodys dranballern
		colliders = Physics.OverlapSphere (explosionPos, radius);
		foreach (Collider hit in colliders) {
			if (hit && hit.rigidbody)
				hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 3.0F);
		}
	}
	
	private IEnumerator damageObj(Collider col) {
		yield return new WaitForSeconds(0.4f);
		float[] shootParams = new float[]{0, 0, 101, 0, 0};
		// The null check covers colliders destroyed during the wait. The unmasked linecast damages
		// whatever it hits first, which may not be col itself.
		if(col != null && Physics.Linecast(explosionPos, col.transform.position, out hit)) {
			hit.transform.SendMessage("damageObject", shootParams, SendMessageOptions.DontRequireReceiver);
		}
	}
}
