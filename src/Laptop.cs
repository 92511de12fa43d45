/*
 * A carryable laptop. A Player touching it while canBeCollected takes it into their hand, and the
 * previous carrier's PlayerGames is toggled off. Once a second, loadData credits the carrier's
 * team through setDownload. loseLaptop and throwLaptop detach it and start the respawn timer, and
 * a throw briefly hands it to physics. While carried, OnGUI draws a countdown above it, and while
 * free, FixedUpdate spins it.
 */
using System.Collections;
using UnityEngine;

public class Laptop : MonoBehaviour
{
	private GUIStyle H2 = new GUIStyle();
	private PlayerGames actPlGames;
	private MainGame mainScript;
	public Camera mainCam;
	public Light spawnLight;
	public Color spawnLightColor;
	private Vector2 offset;
	private Vector3 eulerAngleVelocity = new Vector3(0, 100,0);
	public Vector2 spawnPos;
	private float afterPoint = 10;
	private int actTeamID = -1;
	public int respawnTime = 5;
	public bool canBeCollected = true;
	void Start ()
	{
		spawnPos = transform.position;
		mainCam = GameObject.Find ("_MainCam").GetComponent<Camera> ();
		mainScript = GameObject.Find ("_MainScript").GetComponent<MainGame>();
		H2.normal.textColor = Color.white; H2.alignment = TextAnchor.MiddleCenter; H2.fontStyle = FontStyle.Bold; H2.fontSize = 14;
		offset = new Vector2(0,0);
		transform.audio.volume *= mainScript.volSnd;
		// Starts after 1 s and repeats every second, the same period as one calcValue cycle.
		InvokeRepeating("loadData",1,1);
	}
	void Update () 
	{
	}
	void OnTriggerEnter (Collider col)
	{
		if(col.tag == "Player" )
		{
			if(col.GetComponent<NewPlayerControl>().State != 80)
			{
				if(canBeCollected)
				{
					// Stopping before starting restarts the tenths counter instead of running two
					// in parallel.
					StopCoroutine("calcValue");
					StartCoroutine("calcValue");
					// This keeps a pending respawn from moving the laptop out of the new carrier's
					// hand.
					StopCoroutine("respawnLaptop");
					if(actPlGames!= null)  actPlGames.toggleLaptop(false);
					actPlGames = col.transform.GetComponent<PlayerGames>();
					actTeamID = actPlGames.teamID;
					actPlGames.toggleLaptop(true);
					transform.parent = actPlGames.handTransf;
					transform.position = actPlGames.handTransf.position;
					transform.rotation = Quaternion.Euler(new Vector3(0,270,0));
					// Blocks another grab for 1.5 s, so the laptop cannot change hands again at
					// once.
					StartCoroutine("pauseCapturing");
					transform.audio.Play();
				}
			}
		}
	}
	private void loadData()
	{
		// Only a carried laptop with team ID above 0 earns credit. The -1 set by loseLaptop never
		// does.
		if(transform.parent != null && actTeamID > 0)
		{
			mainScript.setDownload(actTeamID);
		}		
	}
	public void loseLaptop()
	{
		actPlGames = null;
		actTeamID = -1;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		transform.parent = null;
		transform.audio.Play();
		StartCoroutine("respawnLaptop");
	}
	public void throwLaptop(float direction)
	{
		StopCoroutine("pauseCapturing");
		StopCoroutine("unRigidLaptop");
		canBeCollected = false;
		loseLaptop();
		rigidbody.isKinematic = false;
		// The sign of direction picks the side. For example, -1 gives (-15, 5).
		rigidbody.velocity = new Vector2(15*direction,5);
		StartCoroutine("unRigidLaptop");
	}
	/// <summary>
	/// After 0.1 s the collider turns solid so the laptop can land. 0.5 s later it is frozen, after
	/// another 0.1 s it becomes a trigger again, and it is collectible after about 1 s in total.
	/// </summary>
	public IEnumerator unRigidLaptop()
	{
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
	public IEnumerator pauseCapturing()
	{
		canBeCollected = false;
		yield return new WaitForSeconds(1.5f);
		canBeCollected = true;
	}
	public IEnumerator respawnLaptop()
	{
		yield return new WaitForSeconds( respawnTime);
		// It is only moved back if nobody picked it up during the wait.
		if(transform.parent == null)
		{
			transform.position = spawnPos;
			Light mySpawnLight = Instantiate(spawnLight, transform.position, transform.rotation) as Light;
			mySpawnLight.color = spawnLightColor;
			transform.audio.Play();
		}
	}
	/// <summary>
	/// Every 0.1 s afterPoint counts down from 9 to 0 and wraps back to 9, giving the tenths digit
	/// OnGUI shows. The loop ends itself once there is no carrier.
	/// </summary>
	private IEnumerator calcValue()
	{
		yield return new WaitForSeconds(0.1f);
		if(actPlGames != null)
		{
			if(afterPoint < 1f)
			{
				afterPoint = 9;
			}
			else
			{
				afterPoint --;
			}
		}
		else
		{
			StopCoroutine("calcValue");
			yield break;
		}
		StartCoroutine ("calcValue");
	}
	
	void OnGUI()
	{
		if(transform.parent != null)
		{
			print("teamID: " + actPlGames.teamID);
			// The goal at gameGoals[1] minus the carrier team's downloads gives the remaining
			// amount.
			float actValue = (mainScript.gameGoals[1]-mainScript.Downloads[actPlGames.teamID])*1f;
			if(actValue > 0f)
			{
				Vector3 position = new Vector3(transform.position.x + offset.x, transform.position.y + offset.y, transform.position.z);
				Vector3 wtos = mainCam.WorldToScreenPoint(position);
				// Screen coordinates start at the bottom and GUI coordinates at the top, so y is
				// flipped.
				wtos.y = Screen.height - wtos.y;
				string nBars = string.Empty;
				if(afterPoint == 0 || afterPoint == 10)
				{
					nBars = actValue.ToString()+".0";
				}
				else
				{
					// Between downloads the display counts down in tenths. For example, actValue 5
					// and afterPoint 7 show 4.7.
					nBars = (actValue-1f+afterPoint/10).ToString();
				}
				GUI.Box(new Rect(wtos.x, wtos.y ,50,20), string.Empty);
				GUI.Label(new Rect(wtos.x, wtos.y, 50, 20), nBars, H2);
				// The colour is set after drawing, so it takes effect on the next OnGUI pass.
				if(actValue < 11f)
				{
					H2.normal.textColor = Color.yellow;
				}
				else
				{
					H2.normal.textColor = Color.white;
				}
			}
		}
	}
	
	private void FixedUpdate() 
	{
		if(transform.parent == null)
		{
			// The laptop turns 100 degrees per second around the y axis.
			Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime);
			rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
		}
	}
}
