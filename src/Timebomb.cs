using UnityEngine;
using System.Collections;

/// <summary>
/// Bomb passed between players; each pickup swaps its own health into the carrier and gives the
/// previous carrier back their stored health.
/// </summary>
public class Timebomb : MonoBehaviour {
	//nur für Multiplayer!
	public float oldPlHealth;
	public float health = 100f;
	public bool canBeCollected = false; //true, wenn Bombe eingesammelt werden darf
	private int actInterval; //Hält das aktVarienintervall fest.
	private MainGame mainScript;
	private Transform actPlayer;
	private PlayerGames actPlGames;
	private NewPlayerControl actPlCtrl;
	public MeshRenderer LED;
	public Material matLEDgreen, matLEDred;
	public Light LEDlight;
	public AudioClip [] audioClips;
	private AudioSource [] audioSources;
	private float globVol;
	// alle Intervalle sollten eine unterschiedliche duration of intervals haben, damit der zeitliche Abstand der Sounds verschieden ist,
	// allerdings sie nicht zu unterschiedlich bunt-bpm sein, sonst ist der Übergang zu unrealistisch
	private float[] intervalls = new float[5]; //Hält einen Intervall.
	private float[] inv_bpm = new float[]{8, 5, 3, 1, 1}; //Clips pro Interval im Verlauf.
	private float[] inv_durMin = new float[]{4, 3, 2.5f, 1, 0.5f}; // Rythnus: Sehr schnell = 1 sek, schnell = 1,5 sek, mittel = 2 sek, langsam = 3 sek, sehr langsam = 4 sek
	private float[] inv_durMax = new float[]{12, 10, 8, 6, 3.5f}; // Rythnus: Sehr schnell = 1 sek, schnell = 1,5 sek, mittel = 2 sek, langsam = 3 sek, sehr langsam = 4 sek
	
	
	void Start () {
		toggleBombView(false);
		mainScript = GameObject.Find("_MainScript").GetComponent<MainGame>();
		globVol = mainScript.volSnd;

		audioSources = new AudioSource[audioClips.Length];
		for(int i = 0;i<audioClips.Length;i++){
			GameObject go = new GameObject("AudioPlayer");
			go.transform.parent = gameObject.transform;
			audioSources[i] = go.AddComponent("AudioSource") as AudioSource;
			audioSources[i].clip = audioClips[i];
			go.transform.position = transform.position;
			audioSources[i].rolloffMode = AudioRolloffMode.Linear; //Nur auf diese Weise wird der Sound an die GO angehängt
			audioSources[i].volume *= globVol;
		}

		if(mainScript.gameMode == 3) {
			StartCoroutine("makeFirstBomb");
		} //Nur bei BattleRoyalMode wird eine Bombe initiiert.
		else {
			canBeCollected = false;
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.tag == "Player") {
			float state = col.transform.GetComponent<NewPlayerControl>().State;
			// A player whose State is 80 cannot take the bomb.
			if(state != 80f && canBeCollected) {
				actPlayer.GetComponent<PlayerTalk>().playTalk("laugh", 0, 1.5f);
				audioSources[1].Play();
				addToPlayer(col.transform);
				StartCoroutine("pauseCapturing");
			}
		}
	}

	private void addToPlayer(Transform newPlayer) {
		transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		
		if(actPlGames != null) {
			actPlGames.hasBomb = false;
		}
		// Store the old carrier's current health as the bomb's health before giving them back
		// oldPlHealth; this must happen before actPlCtrl is replaced.
		if(actPlCtrl != null) {
			health = actPlCtrl.health;
			actPlCtrl.health = oldPlHealth;
		}
		
		actPlayer = newPlayer;
		Transform bomb_attachPos = actPlayer.FindChild("Player 1").FindChild("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_Spine");
		transform.parent = bomb_attachPos;
		actPlGames = actPlayer.GetComponent<PlayerGames>();
		actPlGames.hasBomb = true;
		actPlCtrl = actPlayer.GetComponent<NewPlayerControl>();
		oldPlHealth = actPlCtrl.health;
		actPlCtrl.health = health;
		actPlCtrl.carryObj = true;

		transform.position = bomb_attachPos.position;
		transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
	}
	
	public IEnumerator pauseCapturing() {
		canBeCollected = false;
		yield return new WaitForSeconds(1.5f);
		canBeCollected = true;
	}
	
	private void initBomb() {
		StartCoroutine("checkPlayers");
	}

	/// <summary>
	/// Polls every 0.1 s and sets up a new bomb only once all players are alive.
	/// </summary>
	private IEnumerator checkPlayers() {

		if(mainScript.allPlayersAlive()) {
			print ("alle alive");
			StopCoroutine("checkPlayers");
			setupBomb();

		}
		else {
			print ("jemand tot");
			yield return new WaitForSeconds(0.1f);
			StartCoroutine("checkPlayers");
		}
	}

	private void setupBomb() {
		// Clearing the carrier references first keeps addToPlayer from restoring health to a
		// previous carrier.
		actPlCtrl = null;
		actPlGames = null;
		actPlayer = null;
		health = 100f;
		canBeCollected = true;
		// One random duration per stage, for example between 4 and 12 s for the first.
		for(int i = 0; i<intervalls.Length; i++) {
			intervalls[i] = Random.Range(inv_durMin[i], inv_durMax[i]);
		}
		StartCoroutine("intervalRun");
		StartCoroutine("intervalChange");
		
		// The int overload of Random.Range excludes the upper bound, so IDs run from 1 to
		// anzPlayer.
		int randomID = Random.Range(1, mainScript.anzPlayer + 1);
		actPlayer = GameObject.Find("Player"+randomID).transform;
		addToPlayer(actPlayer);
		toggleBombView(true);
		StartCoroutine("setTimer");
		audioSources[0].Play();
	}

	public void explode() {
		StopCoroutine("setTimer");
		StopCoroutine("waitForRespawn");
		StopCoroutine("intervalRun");
		StopCoroutine("intervalChange");
		actInterval = 0;
		audioSources[2].Stop();
		audioSources[2].loop = false;
		transform.parent = null;
		canBeCollected = false;
		toggleBombView(false);
		// The int overload returns only -1 or 0, so dir ends up as -1 or 1 to shift the blast
		// sideways.
		float dir = Random.Range(-1, 1);
		if(dir == 0) dir = 1;
		mainScript.GetComponent<MainFX>().explode(new Vector2(transform.position.x + (0.1f*dir), transform.position.y), 0);
		// explode reads actPlGames, so it needs a carrier set by setupBomb.
		int killteamID = actPlGames.teamID;
		mainScript.setBombkill(killteamID);
		StartCoroutine("waitForRespawn");
	}
	
	private IEnumerator intervalRun() {
		// Beeps repeat with a pause of inv_bpm times 0.3 s; stage 0 is 2.4 s and stage 3 is 0.3 s.
		// The last stage switches to a continuous tone instead.
		if(actInterval < intervalls.Length-1) { // -1, da Array bei 0 anfängt.
			yield return new WaitForSeconds(inv_bpm[actInterval]*0.3f);
			audioSources[2].Play(); //LEDlight beu dem Sound-Aufruf kopiert.
			LED.material = matLEDred;
			LEDlight.color = LED.material.color;
			yield return new WaitForSeconds(0.3f);
			LED.material = matLEDgreen;
			LEDlight.color = LED.material.color;
			StartCoroutine("intervalRun");
		}
		else { //Im letzten Intervall Dauerton und rote LED bis zur Explosion.
			audioSources[2].loop = true;
			audioSources[2].Play();
			LED.material = matLEDred;
			LEDlight.color = LED.material.color;
		}
	}

	private IEnumerator intervalChange() {
		// Walks all five stages and explodes after the last one, so a fuse lasts the sum of
		// intervalls, 11 to 39.5 s.
		if(actInterval < intervalls.Length) {
			yield return new WaitForSeconds(intervalls[actInterval]);
			actInterval++;
			StartCoroutine("intervalChange");
		}
		else {
			explode();
		}
	}

	private IEnumerator setTimer() {
		// Explodes after 70 s as a fallback, even if the stage timer has not finished.
		yield return new WaitForSeconds(70);	//Falls Spieler seinerseits ausstirbt.
		explode();
	}

	private IEnumerator waitForRespawn() {
		
		// The int overload gives 2 to 7 s.
		int respawnTime = Random.Range(2, 8);
		yield return new WaitForSeconds(respawnTime);
		if(!mainScript.gameOver) {
			initBomb();
		}
	}

	private IEnumerator makeFirstBomb() {
		yield return new WaitForSeconds(3);
		initBomb();
	}

	private void toggleBombView(bool show) {
		MeshRenderer[] childs = transform.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer child in childs) {
			child.enabled = show;
		}
		LEDlight.enabled = show;
	}
}
