/*
 * A pickup box that offers one item chosen from the guns, secWeapons and objects flags. initBox
 * packs the set flags into codes in objSelect. toggleWeapon decodes a code into actObjClass,
 * actObj, actRounds and the label. A Player in the trigger receives those three values through
 * addWeapon. The box then disappears for good, waits its own respawn timer, or reports to
 * mainScript. A box with more than one item rerolls each time it is re-enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BoxAmmo : MonoBehaviour
{
	public TextMesh textMesh;
	public MainLvlObjects mainScript;
	public int actObjClass;
	public int actObj;
	public int actRounds;
	public bool MainscriptFill;
    public float respawnSec;
    public bool[] guns;
    public bool[] secWeapons;
    public bool[] objects;
    public bool singleObj;
	//Listen abfragen:
	private string[] obj_Txt = new string[]{"Gun","Shotgun","SMG","Grenade","Body Armour"};
	/// <summary>
	/// obj_Txt, obj_Percs and obj_Rounds are parallel tables indexed by disp in toggleWeapon.
	/// </summary>
	private int[] obj_Percs = new int[]{100,100,100,50,20} ;
	private int[] obj_Rounds = new int[]{8,6,16,3,1};
	public List<int> objSelect = new List<int>();
	void Start ()
	{
		initBox ();
	}
	void initBox () 
	{
		int boxCount = 0;
		for(int i = 0; i < guns.Length; i++)
		{
			if(guns[i])
			{ 
				objSelect.Add(i);
				boxCount++;
			}
		}
		for(int i = 0; i < secWeapons.Length; i++)
		{
			if(secWeapons[i])
			{ 
				// With two guns and two secondary weapons, the guns get codes 0 and 1, the
				// secondary weapons 3 and 4, and the objects start at 5. Code guns.Length itself
				// is skipped.
				objSelect.Add(i+guns.Length+1);
				boxCount++;
			}
		}
		for(int i = 0; i < objects.Length; i++)
		{
			if(objects[i])
			{ 
				objSelect.Add(i+guns.Length+secWeapons.Length+1);
				boxCount++;
			}
		}
		if(boxCount == 0)
		{
			Destroy(transform.gameObject);
			return;
		}
		else
		{
			if(boxCount > 1)
			{
				singleObj = false;
				textMesh.text = string.Empty;
			}
			else
			{
				singleObj = true;
			}
		}
		toggleWeapon ();
	}
	void toggleWeapon()
	{
		int objNr = singleObj ? objSelect[0] : objSelect[Random.Range(0,objSelect.Count)];
		// Random.Range with ints excludes the maximum, so percs is 0 to 98. A single-item box uses
		// 0 and never rerolls.
		int percs = singleObj ? 0 : Random.Range(0,99); 
		// Gun codes keep disp equal to the code, and other codes use code minus one. With two guns
		// and two secondary weapons, code 4 gives actObjClass 1, actObj 1 and disp 3.
		int disp = objNr-1;			
		if(objNr > guns.Length+secWeapons.Length)
		{
			actObjClass = 2;
			actObj = objNr-guns.Length-secWeapons.Length-1;
		}
		else if(objNr > guns.Length)
		{
			actObjClass = 1;
			actObj = objNr-guns.Length-1;
		}
		else
		{
			actObjClass = 0;
			actObj = objNr;
			disp ++;
		}
		actRounds = obj_Rounds[disp];
		textMesh.text = obj_Txt [disp];
		// An entry with chance 20 is kept only when percs is 20 or less, otherwise the method
		// recurses to draw again. An entry with 100 is always kept.
		if(percs > obj_Percs[disp])
		{
			toggleWeapon();
		}
	}
	public void disableBox()
	{
        if (respawnSec == 0)
        {
            Destroy(transform.gameObject);
        }
        else
        {
            collider.enabled = false;
            textMesh.renderer.enabled = false;
            transform.GetComponent<MeshRenderer>().enabled = false;
            // With MainscriptFill set, refilling is left to mainScript. If mainScript is unset,
            // the box stays hidden.
            if (!MainscriptFill)
            {
                StartCoroutine("enableBoxCR");
            }
            else if (mainScript)
            {
                mainScript.SendMessage("ammoBoxCollected", SendMessageOptions.DontRequireReceiver);
            }
        }
	}
	public void enableBox()
	{
		if(!singleObj)
		{
			toggleWeapon();
		}
		collider.enabled = true;
		textMesh.renderer.enabled = true;
		transform.GetComponent<MeshRenderer>().enabled = true;
	}
	IEnumerator enableBoxCR() 
	{
        yield return new WaitForSeconds(respawnSec);
		enableBox ();
	}
	void Update () 
	{
	
	}
	void OnTriggerStay (Collider col)
	{
		// OnTriggerStay lets a player already standing inside collect as soon as activate goes
		// negative. disableBox turns the collider off, so this fires once per pickup.
		if(col.tag == "Player" && col.GetComponent<NewPlayerControl>().activate<0)
		{
			int[] weaponArray = new int[]{actObjClass,actObj,actRounds};
			col.SendMessage("addWeapon",weaponArray, SendMessageOptions.DontRequireReceiver);
			audio.Play();
			disableBox();
		}
	}

	void OnTriggerEnter (Collider col)
	{
	}
}
