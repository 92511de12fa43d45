/*
 * Tracks what the player carries and reports its death to the match script. Start looks up
 * "_MainScript"; without it multiGame is false and no kills are scored. A throw hands the laptop
 * under handTransf to its Laptop component, then toggleLaptop(false) re-arms the player.
 */
using UnityEngine;
using System.Collections;

public class PlayerGames : MonoBehaviour {

	public MainGame mainScript;
	public NewPlayerControl plCtrl;

	private PlayerLife plLife;
	private PlayerWeapon plWeapon;
	private PlayerTransform plTrans;

	public bool multiGame = true;

	public int playerID;
	public int teamID;
	private bool modeThrowLT = true;

	public SpriteRenderer myDisk;
	public GameObject lostDisk;
	public bool hasLaptop;
	public bool hasBomb;
	public int downloads;
	public float lapThrowTime;

	public Transform gunTransf;

	public Transform handTransf;

	public int nrDisks;
	
	public Camera mainCam;
	private Vector2 offset;

	GUIStyle H2 = new GUIStyle();


	void Start () {

		if(GameObject.Find("_MainScript") != null) {
			mainScript = GameObject.Find("_MainScript").GetComponent<MainGame>();
			modeThrowLT = mainScript.modeThrowLT;
		}else {
			multiGame = false;
		}

		if(GameObject.Find("_MainCam") != null) {
			mainCam = GameObject.Find("_MainCam").GetComponent<Camera>();
		}

		plCtrl = transform.GetComponent<NewPlayerControl> ();
		playerID = plCtrl.PlayerID;

		H2.normal.textColor = Color.white;
		H2.alignment = TextAnchor.MiddleCenter;
		H2.fontStyle = FontStyle.Bold;
		H2.fontSize = 14;
	
	}
	
	public void throwObject(){
		if(handTransf.Find("Laptop") != null) {
			// Passes the Z component of the player's facing to the laptop's throw.
			handTransf.Find("Laptop").GetComponent<Laptop>().throwLaptop(transform.forward.z);
			toggleLaptop(false);
		}
	}

	IEnumerator threwLTnowshoot(){
		yield return new WaitForSeconds(.3f);
		toggleLaptop(false);
	}
	
	public void toggleLaptop(bool gotLaptop){
		hasLaptop = gotLaptop;
		// In State 80 only hasLaptop changes; the carry flag, the armed animation and the gun stay
		// as they are.
		if(plCtrl.State != 80) {
			plCtrl.carryObj = gotLaptop;
			plCtrl.anim.SetBool("armed",!gotLaptop);
			gunTransf.gameObject.SetActive(!gotLaptop);

		}
	}
	
	public void loseLaptop(){
		if(handTransf.Find("Laptop") != null) {
			print("lose laptop");
			handTransf.Find("Laptop").GetComponent<Laptop>().loseLaptop();
		}
		hasLaptop = false;
	}
	public void loseObj(){
		loseLaptop();
	}
	
	public void setDeath(int killerID){
			// Only a bomb at this spine bone path under "Player 1" is detonated.
			if(hasBomb && transform.FindChild ("Player 1").FindChild ("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_Spine").Find("Bomb")){
				transform.FindChild ("Player 1").FindChild ("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_Spine").Find("Bomb").GetComponent<Timebomb>().explode();
			}
			bool suicide = false;
			// killerID 0 means suicide, credited to the player's own team.
			if(killerID == 0) {
				suicide = true;
				killerID = teamID;
			}
			// The kill is reported when another team made it or on suicide; e.g. with teamID 2,
			// killerID 2 is not reported, while killerID 0 is reported as a suicide by team 2.
			if((killerID != teamID && !suicide) || suicide) {
				if(multiGame){
					mainScript.setKills(killerID, suicide);
				}
			}
	}
}
