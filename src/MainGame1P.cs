/*
 * Controls a single-player stage. Start marks Player1 as not a multiplayer game, reads the volumes
 * from _Globals when present and runs the start splash, which freezes and then releases the
 * player. Other scripts call changeLvl to show a stage-cleared message and load the next scene, or
 * gameOver to restart this scene after three seconds. Pause, replay and quit reset Time.timeScale
 * before loading.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainGame1P : MonoBehaviour 
{
	public bool testMode;

	bool paused;

	GameObject player;
	NewPlayerControl playerCtrl;

	public Image msgTex;
	public Text msgText;
	
	public RectTransform panelGameover;
	public RectTransform panelPause;

	public Button btReplay;
	public Button btResume;


	public float volSnd = 0.5f;
	float volMusic = 1.0f;


	void Start () 
	{
		player = GameObject.Find("Player1");
		playerCtrl = player.GetComponent<NewPlayerControl>();
		playerCtrl.ismultiplayGame = false;

		// Outside the standalone Mac and Windows players test mode is forced on, which drops the
		// splash delay to 0.
		if(Application.platform != RuntimePlatform.OSXPlayer
		   && Application.platform != RuntimePlatform.WindowsPlayer)
		{
			testMode = true;
		}

		if(GameObject.Find("_Globals") != null)
		{
			Globals GlobalStats = GameObject.Find("_Globals").GetComponent<Globals>();
			volSnd = GlobalStats.g_volSound;
			volMusic = GlobalStats.g_volMusic;
		}

		StartCoroutine("StartSplash");

	}

	void Update () 
	{
		
		// Unlike the multiplayer controller, pausing is allowed during the splash.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) // Escape / P
		{
			stopGame(true);
		}
	}
	
	public IEnumerator StartSplash()
	{
		toggleCursor(false);

		// Spieler deaktivieren
		
		enablePlayers(false);
		
		float splashTime = 2f;
		
		if(testMode){ splashTime = 0f; }

		// Act Image an
		
		msgTex.gameObject.SetActive(true);

		// Anzeige des Textes
		
		msgText.text = "GET READY!";

		yield return new WaitForSeconds(splashTime);
		
		// Splash aus
		
		msgTex.gameObject.SetActive(false);
		
		Time.timeScale = 1;
		
		// aktiviere die Spieler
		
		enablePlayers(true);

	}


	public void changeLvl(string lvlName)
	{
		// Started by name with the scene name as its argument. The message stays for 3 seconds
		// before the scene is loaded.
		StartCoroutine("changeLvlCR", lvlName);
	}


	IEnumerator changeLvlCR(string lvlName)
	{

		// Spieler deaktivieren
		
		enablePlayers(false);
		
		float splashTime = 3f;

		// Act Image an
		
		msgTex.gameObject.SetActive(true);
		
		// Anzeige des Textes
		
		msgText.text = "STAGE CLEARED!";
		
		yield return new WaitForSeconds(splashTime);

		msgText.text = "LOADING...";
	
		Application.LoadLevel(lvlName);
	}


	public void stopGame(bool makePause = true)
	{
		paused = !paused;
		
		if(!makePause)
		{
			paused = false;
		}
		
		panelPause.gameObject.SetActive(paused);
	
		toggleCursor(paused);
		
		if(paused)
		{
			Time.timeScale = 0;

			EventSystemManager.currentSystem.SetSelectedGameObject(btResume.gameObject, null);

			
		} else {
			Time.timeScale = 1;
		}
	}
	
	public void replayGame()
	{
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
		
	}

	public void gameOver()
	{
		// Invoke counts scaled time, so pausing delays the restart.
		Invoke("replayGame", 3);
	}
	
	public void quitGame()
	{
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
	
	// Player
	void enablePlayers(bool toggle)
	{
		playerCtrl.canMove = toggle;
		playerCtrl.anim.SetFloat("Speed", 0);
	}



	
	// Nur Standalone
	void toggleCursor(bool putOn)
	{
		if(Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Screen.showCursor = putOn;
		}
	}

}
