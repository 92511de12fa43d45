/*
 * Manages the level's ammo boxes. Awake takes the allowed item flags from _Globals and collects
 * the children of BoxesAmmo. Boxes marked MainscriptFill receive the flags and this script, and
 * all boxes are disabled when a limit is set. spawnAmmobox then activates random inactive boxes
 * until ammoAtOneTime are active. ammoBoxCollected frees a slot and restarts spawning.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class MainLvlObjects : MonoBehaviour 
{
	public Globals GlobalStats;
	public MainGame mainGame;


	public int ammoAtOneTime;
	public int ammoActNr;

	public float respawnSec = 3;

	public bool[] guns;
	public bool[] secWeapons;
	public bool[] objects;

	public List<Transform> ammoBoxes = new List<Transform>();

	void Awake()
	{
		if(GameObject.Find("_Globals") != null)
		{
			GlobalStats = GameObject.Find("_Globals").GetComponent<Globals>();

			guns = GlobalStats.ammobox_guns;
			secWeapons = GlobalStats.ammobox_secWeapons;
			objects = GlobalStats.ammobox_objects;
		}

		// With no ammo item enabled the box parent is destroyed and no box is collected or spawned.
		if(countAmmoboxObj() == 0)
		{
			Destroy(GameObject.Find("BoxesAmmo"));
			return;
		}

		Transform actAmmoBoxParent = GameObject.Find("BoxesAmmo").transform;

		foreach(Transform t in actAmmoBoxParent)
		{
			ammoBoxes.Add(t);

			BoxAmmo actBox = t.GetComponent<BoxAmmo>();
			if(actBox.MainscriptFill)
			{
				actBox.guns = guns;
				actBox.secWeapons = secWeapons;
				actBox.objects = objects;
			}

			// With a limit of 0, the boxes stay as placed and spawnAmmobox never enables any.
			if(ammoAtOneTime != 0)
			{
				t.SendMessage("disableBox", SendMessageOptions.DontRequireReceiver);
			}
			if(actBox.MainscriptFill) { actBox.mainScript = this; }
		}

		StartCoroutine("spawnAmmobox");
	}

	IEnumerator spawnAmmobox()
	{
		// Waits 80–120% of respawnSec, e.g. 2.4–3.6 s for 3. It picks among all boxes (the integer
		// upper bound is exclusive) and enables the box only if its collider is off.
		yield return new WaitForSeconds(Random.Range(respawnSec*0.8f, respawnSec*1.2f));

		if(ammoActNr < ammoAtOneTime)
		{
			int nr = Random.Range(0, ammoBoxes.Count);
			
			// If the chosen box is already active, the next pass picks again.
			if(!ammoBoxes[nr].collider.enabled)
			{
				ammoBoxes[nr].SendMessage("enableBox", SendMessageOptions.DontRequireReceiver);
				ammoActNr ++;
			}
			StartCoroutine("spawnAmmobox");
		} else {
			yield break;
		}

	}

	public void ammoBoxCollected()
	{
		ammoActNr --;
		StartCoroutine("spawnAmmobox");
	}

	int countAmmoboxObj()
	{
		int actGuns = 0;

		for(int i=1; i < guns.Length; i++) // Start mit 1: Waffe die Player schon immer hat
		{
			if(guns[i]){ actGuns ++; }
		}

		// Counts the enabled items across all three flag lists.
		for(int x=0; x < secWeapons.Length; x++)
		{
			if(secWeapons[x]){ actGuns ++; }
		}

		for(int y=0; y < objects.Length; y++)
		{
			if(objects[y]){ actGuns ++; }
		}
				
		return actGuns;
	}

}
