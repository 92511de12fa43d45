/*
 * A destructible barrel: damageObject lowers health, tints the body toward endColor and starts
 * blinking once health is below a fifth of its starting value. At zero it explodes, then is
 * destroyed or hidden until replaceObj restores it. A non-fatal hit while the box collider is on
 * swaps to the capsule collider and launches the barrel sideways. Hard collisions pass damage to
 * what it hits, and Player contacts also damage the barrel.
 */
using System.Collections;
using UnityEngine;

public class Barrel : MonoBehaviour 
{
	public float health = 50f, respawnSec = 10f;
	private float startHealth; private Vector3 startPos; private Quaternion startRot; 
	private MainFX fxScript;
	private MeshRenderer body;
	public BoxCollider boxColl; public CapsuleCollider capsColl;
	private Color startColor; public Color endColor, blinkColor;
	
	void Start () 
	{
		// When both objects exist, the _MainScript1P lookup runs second and wins.
		if(GameObject.Find("_MainScript")!=null) fxScript = GameObject.Find("_MainScript").GetComponent<MainFX>(); 
		if(GameObject.Find("_MainScript1P")!=null) fxScript = GameObject.Find("_MainScript1P").GetComponent<MainFX>();
		audio.volume *= fxScript.globVol;
		startPos = transform.position; startHealth = health; startRot = transform.rotation;
		body = transform.GetComponentInChildren<MeshRenderer>();
		startColor = body.renderer.material.color;
		
	}
	void Update () 
	{
		
	}
	public void damageObject(float[] shootParams)
	{
		float damage = shootParams[2]; 
		int shootDir = Mathf.RoundToInt(shootParams[3]);
		health -= damage;
		// The Lerp factor is measured against 100, not startHealth. For example, health 30 gives
		// 0.7. Color.Lerp clamps the factor, so health at or below 0 shows endColor.
		body.renderer.material.color = Color.Lerp(startColor, endColor, 1f-(health*0.01f));
		if(health < startHealth/5f)
		{
			StartCoroutine("blink");
		}
		if(health <= 0) 
		{
			fxScript.explode(transform.position, 0);
			if(respawnSec > 0)
			{
				StartCoroutine("replaceObj");
			}
			else
			{
				Destroy(gameObject);
			}
		}
		else if( boxColl.enabled )
		{
			startRoll(shootDir);
		}
	}
	void startRoll(int shootDir)
	{
		capsColl.enabled = true;
		boxColl.enabled = false;
		rigidbody.velocity = new Vector3(10*shootDir, 10, 0);
		rigidbody.rotation = Quaternion.Euler(90,0,0);
	}
	void OnCollisionEnter (Collision col)		//killt eigene Spieler ... öfters
	{
		if(rigidbody.velocity.magnitude > 3)
		{
			audio.Play();
		}
		float colForce = col.relativeVelocity.magnitude;
		if(colForce > 10)
		{
			// Impact speeds from 10 to 60 map to 0 to 100 damage. For example, 35 gives
			// (25/50)*100 = 50, and anything above 60 is capped at 100.
			float damages = Mathf.Clamp((colForce-10f)/50f ,0,1)*100;
			// Damage goes out in the same five-float layout damageObject reads, with the amount at
			// index 2.
			if(col.relativeVelocity.y > 20) 
			{
				float[] shootParams = new float[]{0,0,damages,0,0};
				col.transform.SendMessage("damageObject",shootParams, SendMessageOptions.DontRequireReceiver);
			}
			if(col.relativeVelocity.magnitude > 10 && col.transform.tag == "Player") 
				damageObject(new float[]{0,0,damages*0.5f,0,0});
			
		}
	}
	public IEnumerator replaceObj()
	{
		StopCoroutine("blink");
		body.renderer.material.color = startColor;
		body.enabled = false;
		rigidbody.isKinematic = true; boxColl.enabled = false; capsColl.enabled = false;
		yield return new WaitForSeconds(respawnSec);
		transform.position = startPos; transform.rotation = startRot; health = startHealth;
		rigidbody.isKinematic = false;  boxColl.enabled = true; capsColl.enabled = false;
		body.enabled = true;
		StopCoroutine("replaceObj");
	}
	private IEnumerator blink()
	{
		body.renderer.material.color = blinkColor;
		yield return new WaitForSeconds(0.3f);
		body.renderer.material.color = endColor;
		yield return new WaitForSeconds(0.3f);
		// The coroutine restarts itself by name, giving a 0.6 s cycle until replaceObj stops it by
		// that name.
		StartCoroutine("blink");
	}
}
