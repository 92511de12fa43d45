/*
 * A pickup that a player collects by touching it; it then hangs from that player's hand transform,
 * and a label above it shows a countdown value. loseLaptop drops it and throwLaptop flings it, and
 * in both cases respawnLaptop returns it to its start position after respawnTime unless someone
 * has picked it up again. canBeCollected controls pickup: pauseCapturing clears it for 1.5 seconds
 * after each pickup, and unRigidLaptop clears it during a throw. While nobody owns it, it spins in
 * FixedUpdate.
 */
using UnityEngine;
using System.Collections;

public class Laptop_old : MonoBehaviour {
	public bool owned;
	private PlayerGames actPlGames;
	private MainGame mainScript;
	public Camera mainCam;
	private Vector2 offset;
	private Vector2 spawnPos;
	public bool canBeCollected = true;  //true, wenn key eingesammelt werden darf
	private float afterPoint = 10f;
	public int respawnTime = 5;
	private GUIStyle H2 = new GUIStyle();
    private Color inactiveColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	private Vector3 eulerAngleVelocity = new Vector3(0, 100, 0);

	void Start () {
		spawnPos = transform.position;
		mainCam = GameObject.Find("_MainCam").GetComponent<Camera>();
		mainScript = GameObject.Find("_MainScript").GetComponent<MainGame>();
		H2.normal.textColor = Color.white;
		H2.alignment = TextAnchor.MiddleCenter;
		H2.fontStyle = FontStyle.Bold;
		H2.fontSize = 14;
		float mainCamSize = mainCam.orthographicSize;
		offset = new Vector2(0, 0);
	
	}

	void Update () {

	}

	void OnTriggerEnter(Collider col) {
		if(col.tag == "Player" && canBeCollected) {
			owned = true;
			StopCoroutine("calcValue");
			StartCoroutine("calcValue");
			StopCoroutine("respawnLaptop");
			// A parent means another player still holds it, so actPlGames still points at that
			// holder and must be released before it is replaced.
			if(transform.parent != null) {
				actPlGames.toggleLaptop(false);
			}
			actPlGames = col.transform.GetComponent<PlayerGames>();
			actPlGames.toggleLaptop(true);
			transform.parent = actPlGames.handTransf;
			transform.position = actPlGames.handTransf.position;
			transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
			// Blocks any further pickup for 1.5 seconds, so touching players cannot pass it back
			// and forth every frame.
			StartCoroutine("pauseCapturing");
			audio.Play();
		}
	}

	public void loseLaptop() {
		owned = false;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		transform.parent = null;
		audio.Play();
		StartCoroutine("respawnLaptop");
	}
	/// <summary>
	/// The sign of direction sets the horizontal launch. For example, -1 gives a velocity of (-15,
	/// 5).
	/// </summary>
	public void throwLaptop(float direction) {
		StopCoroutine("pauseCapturing");
		StopCoroutine("unRigidLaptop");
		canBeCollected = false;
		loseLaptop();
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector2(15.0f * direction, 5);
		StartCoroutine("unRigidLaptop");
	}
	/// <summary>
	/// Timeline after a throw: at 0.1 s it gets a solid collider, at 0.6 s it stops and turns
	/// kinematic, at 0.7 s it becomes a trigger again, and at 1.0 s it can be collected.
	/// </summary>
	public IEnumerator unRigidLaptop() {
		yield return new WaitForSeconds(0.1f);
		collider.enabled = true;
		collider.isTrigger = false;
		yield return new WaitForSeconds(0.5f);
		rigidbody.velocity = Vector2.zero;
		rigidbody.isKinematic = true;
		yield return new WaitForSeconds(0.1f);
		collider.isTrigger = true;
		yield return new WaitForSeconds(0.3f);
		canBeCollected = true;
		collider.isTrigger = true;
	}
	
	public IEnumerator pauseCapturing() {
		canBeCollected = false;
		yield return new WaitForSeconds(1.5f);
		canBeCollected = true;
	}
	
	public IEnumerator respawnLaptop() {
		yield return new WaitForSeconds(respawnTime);
		// It only teleports if it is still loose, so a pickup during the wait cancels the return.
		if(transform.parent == null) {
			transform.position = spawnPos;
			audio.Play();
		}
	}
	/// <summary>
	/// Restarts itself every 0.1 s while owned. afterPoint goes from 10 down to 0, then wraps to 9,
	/// so it cycles through one digit per second. It stops once the laptop is no longer owned.
	/// </summary>
	private IEnumerator calcValue() {
		yield return new WaitForSeconds(0.1f);
		if(owned) {
			if(afterPoint < 1) {
				afterPoint = 9;
			}
			else {
				afterPoint --;
			}
		}
		else {
			StopCoroutine("calcValue");
			yield break;
		}
		StartCoroutine("calcValue");
	}

	void OnGUI() {
		if (transform.parent != null) {
			print("teamID: " + actPlGames.teamID);
			float dl = (mainScript.gameGoals[1] - mainScript.Downloads[actPlGames.teamID]) * 1f ;
			if(dl > 0) {
				Vector3 pos = new Vector3(transform.position.x + offset.x, transform.position.y + offset.y, transform.position.z);
				Vector3 point = mainCam.WorldToScreenPoint(pos);
				// Screen coordinates start at the bottom and GUI coordinates start at the top, so
				// y is flipped.
				point.y = Screen.height - point.y;
				
				string valueStr = string.Empty;
				
				// Example: with dl 5 and afterPoint 3, the label reads 4.3. At 0 or 10 it reads
				// 5.0.
				if(afterPoint == 0 || afterPoint == 10) {
					valueStr = dl.ToString() + ".0";
				}
				else {
					valueStr = (dl-1 + afterPoint/10).ToString();
				}
				
				GUI.Box(new Rect(point.x, point.y, 50, 20), string.Empty);
				GUI.Label(new Rect(point.x, point.y, 50, 20), valueStr, H2);
				// The colour changes after the label is drawn, so it applies from the next OnGUI
				// pass.
				if(dl < 11) {
					H2.normal.textColor = Color.yellow;
				}
				else {
					H2.normal.textColor = Color.white;
				}
			}

		}

	}
	
	void FixedUpdate() {
		if(!owned) {
			Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime);
			rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
		}
	}
}
