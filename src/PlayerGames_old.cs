/*
 * Handles carrying and death the same way as PlayerGames, plus a download timer: while the laptop
 * is held, loadData credits the team one download each second. Here throwObject checks hasLaptop
 * instead of searching for the Laptop child.
 */
using UnityEngine;
using System.Collections;

public class PlayerGames_old : MonoBehaviour {

	public MainGame mainScript;
	public NewPlayerControl plCtrl;

	private PlayerLife plLife;
	private PlayerWeapon plWeapon;
	private PlayerTransform plTrans;

	private bool multiGame = true;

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
			// Without the match script, downloads and kills are never reported.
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
		// The laptop is looked up by name under handTransf, so hasLaptop must match the hierarchy.
		if(hasLaptop){
			handTransf.Find("Laptop").GetComponent<Laptop>().throwLaptop(transform.forward.z);
			toggleLaptop(false);
		}
	}
	// Load data timer
	public IEnumerator loadData () {
		yield return new WaitForSeconds (1f);
		// Restarts itself each second while the laptop is held and State is not 80 in a multiplayer
		// game; dropping the laptop ends the chain.
		if (hasLaptop && plCtrl.State != 80 && multiGame) {
			mainScript.setDownload (teamID);
			StartCoroutine ("loadData");
		}
	}
	IEnumerator threwLTnowshoot(){
		yield return new WaitForSeconds(.3f);
		toggleLaptop(false);
	}
	
	public void toggleLaptop(bool gotLaptop){
		hasLaptop = gotLaptop;
		if(plCtrl.State != 80) {
			plCtrl.carryObj = gotLaptop;
			plCtrl.anim.SetBool("armed",!gotLaptop);
			gunTransf.gameObject.SetActive(!gotLaptop);
		}
		
		// Stopping by name first keeps a single loadData chain and restarts its one-second wait on
		// every toggle; dropping the laptop still starts one, which ends after its wait because
		// hasLaptop is false.
		StopCoroutine ("loadData");
		StartCoroutine ("loadData");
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
			if(hasBomb && transform.FindChild ("Player 1").FindChild ("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_Spine").Find("Bomb")){
				transform.FindChild ("Player 1").FindChild ("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_Spine").Find("Bomb").GetComponent<Timebomb>().explode();
			}
			bool suicide = false;
			// killerID 0 counts as suicide by the player's own team.
			if(killerID == 0) {
				suicide = true;
				killerID = teamID;
			}
			// Kills by another team and suicides are reported; a non-zero killerID equal to teamID
			// is not.
			if((killerID != teamID && !suicide) || suicide) {
				if(multiGame){
					mainScript.setKills(killerID, suicide);
				}
			}
	}
}
