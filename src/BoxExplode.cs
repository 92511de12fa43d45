/*
 * A crate that takes damage through damageObject and explodes at zero health. It is parked at
 * (30,30) and, after respawnSec, returns to its last position or to a random ammoPos entry. Health
 * is restored when replaceBox starts, before the wait.
 */
using UnityEngine;
using System.Collections;

public class BoxExplode : MonoBehaviour
{
	public float health = 50f;
	public float respawnSec = 20f;
	private float oldHealth;
	public Vector2[] ammoPos;
	private Vector2 startPos;
	public int ammoAmount = 20;

	void Start () 
	{
		startPos = transform.position;
		this.oldHealth = health;
	}
	void Update ()
	{
	}
	public void damageObject(float[] shootParams)
	{
		float damage = shootParams[2]; 

		health -= damage;

		if(health <= 0)
		{
			MainFX fxScript = new MainFX();
			if(GameObject.Find("_MainScript")!=null) fxScript = GameObject.Find("_MainScript").GetComponent<MainFX>();
			if(GameObject.Find("_MainScript1P")!=null) fxScript = GameObject.Find("_MainScript1P").GetComponent<MainFX>();
			fxScript.explode(transform.position, 0);
			transform.position = new Vector2(30,30);
			StartCoroutine("replaceBox");
		}
	}
	public IEnumerator replaceBox() 
	{
		health = this.oldHealth;
		yield return new WaitForSeconds(respawnSec);
		if(ammoPos.Length > 0)
		{
			int randPos = Random.Range (0,ammoPos.Length);
			// The chosen point replaces startPos, so an empty ammoPos reuses the previous spot.
			startPos = ammoPos[randPos];
		}
		transform.position = startPos;
	}
}
