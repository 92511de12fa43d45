/*
 * Runs one multiplayer round. Awake copies the menu settings from the persistent _Globals object,
 * and without it the inspector values stay and testMode stays on. Start applies the settings to
 * Player1–Player4, removes unused players and runs the splash, which releases the players and
 * starts a once-per-second timer. Player scripts report events through setKills, setDownload,
 * setDisks and setBombkill. Each one updates a per-player array and calls checkGoals. A reached
 * goal or a timeout sets winner and runs gameoverCR, which leads into gameoverSplash.
 * Time.timeScale is shared state: pause sets it to 0, the end slow motion to 0.4, and splash,
 * resume, replay and quit set it back to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainGame : MonoBehaviour 
{

	public Globals GlobalStats;

	/// <summary>
	/// Loops over 1..anzPlayer treat this as the active player count, and Start destroys Player3
	/// and Player4 when it is below 3 or 4.
	/// </summary>
	public int anzPlayer;						// Anzahl der Spieler
	/// <summary>
	/// Holds seconds after Awake (menu minutes times 60, e.g. 5 becomes 300). runTimer counts it
	/// down, and at 0 or less no timer is started.
	/// </summary>
	public int gameTime;						// Spielzeit in Minuten

	public int gameMode;
	/// <summary>
	/// This is the same array object as Globals.g_gameGoals, indexed by game mode. Entry 3 is kept
	/// negative so it can be compared with the falling BombKills values.
	/// </summary>
	public int[] gameGoals;

	public bool isTeamGame;						// Spielt man im Team?
	/// <summary>
	/// Index 0 is unused. The values are passed to the players as team IDs and are the ids searched
	/// in checkGoalsTime.
	/// </summary>
	public int[] teamPlayer;					// Welche Player spielen in welchem Team? z.B. [1]=1, [2]=2, [3]=2, [4]=1

	public bool oneShotKiller;					// One Shot kills the player

	// Spieler Stats
	public int[] Scores;
	/// <summary>
	/// Per-player counters are indexed by player number 1..4, and slot 0 is unused. Scores is
	/// pointed at whichever of these arrays the current mode displays.
	/// </summary>
	public int[] Kills;
	public int[] Downloads;
	public int[] Disks;
	/// <summary>
	/// Holds zero or negative values: each bomb death subtracts 2, and in Time Bomb mode each
	/// suicide subtracts 1.
	/// </summary>
	public int[] BombKills;

	// Steuerung
	bool[]  ctrl_flipY;				// Welche Spieler haben ihre Gamepad Y Achse invertiert?
	 									// z.B. [1], [3] = true,  [2], [4] = false	

	float[] ctrl_deadzFact;			// Gamepad Deadzone Faktor für jeden Spieler

	
	Camera3 camScript;				// Main Cam Script
	public Transform bullet;		// Kugel für Bulletcam

	public Object prefBomb;

	/// <summary>
	/// Player or team number that met the end condition, with 0 meaning undecided; checkGoals and
	/// checkGoalsTime only decide while it is 0. In Time Bomb mode it names the loser.
	/// </summary>
	[HideInInspector]
	public int winner;				// Nummer des Spielers der gewonnen hat
	[HideInInspector]
	public bool drawGame;			// Unentschieden

	/// <summary>
	/// Indexed by player number 1..4. Entries of destroyed players compare equal to null
	/// afterwards, which enablePlayers and gameoverSplash check for.
	/// </summary>
	public GameObject[] allPlayers; // Referenzen auf die alle GameObject für die Spieler
	public Color32[] teamColors;	// Teamfarben
	public Material[] plMaterials;  // Material-Settings für die Spieler

	public bool paused;
	/// <summary>
	/// True while the start splash is shown, and it blocks the pause key.
	/// </summary>
	bool starting;
	public bool gameOver;

	// --- GAME AUDIO ---
	public AudioClip[] announceClips;		// Sounds für Announcer
	/// <summary>
	/// One AudioSource per announcer clip, same index: 0 welcome, 1 fight, 2 to 5 the warnings at
	/// 120/60/30/10 seconds left, and 6 played in gameoverCR.
	/// </summary>
	AudioSource[] announceSrc;
	public AudioClip musicTrack;			// Musik im Level
	AudioSource musicSrc;

	public float volSnd;					// Lautstärke FX
	float volMusic = 1.0f;					// Lautstärke Musik

	// Bullettime
	public Light BullettimeLight;

	// GUI Objects
	public Image msgTex;
	public Text msgText;

	public RectTransform panelGameover;
	public RectTransform panelPause;

	public GuiScore ScoreOutput;

	public Button btReplay;
	public Button btResume;

	// --- EINSTELLUNGEN ---
	public List<Vector3> playerPos = new List<Vector3>();

	
	public bool modeMelee = true;			// Melee Angriffe erlaubt?
	public bool modeThrowLT = true;			// Laptop und Bombe werfen

	public bool modeFriendlyFire;

	public bool setVoices = true;			// Voice Files abspielen
	public bool setSpawnSnd;				// Respawn Batman Funk Sound
							
	// ANTI SAPWN KILL
	float setAntiSpawnKill = 1.0f;			// Wie lange sind die Player nach dem Spawn unverwundbar ?

	// RANDOM RESPAWN
	public bool randomRespawn = true;		// Spieler respawnt an verschiedenen Positionen

	[HideInInspector]
	public float FloorHeight = 5.0f;

	/// <summary>
	/// Stays true when no _Globals object exists, which skips the announcer voices, the splash
	/// delay and the result tint.
	/// </summary>
	bool testMode = true;
	bool showPlayerNames = true;

	/// <summary>
	/// Allocates five-slot arrays so player numbers 1–4 can index them directly, before any
	/// settings are read.
	/// </summary>
	void Awake()
	{
		Scores = new int[5];
		Downloads = new int[5];
		Disks = new int[5];
		BombKills = new int[5];

		Kills = new int[5];

		allPlayers = new GameObject[5];

		

		if(GameObject.Find("_Globals") != null)
		{
			testMode = false;
			GlobalStats = GameObject.Find("_Globals").GetComponent<Globals>();

			anzPlayer = GlobalStats.g_anzPlayer;
			// Converts minutes to the seconds that runTimer counts.
			gameTime = GlobalStats.g_gameTime*60;
			gameMode = GlobalStats.g_gameMode;
			gameGoals = GlobalStats.g_gameGoals;

			// gameGoals shares the Globals array, so this sign flip also changes Globals, and
			// Globals.resetGoals turns it positive again. A goal of 30 becomes -30.
			if(gameGoals[3] > 0)
			{
				gameGoals[3] = gameGoals[3]*-1;
			}
			
			teamColors = GlobalStats.g_teamColors;

			oneShotKiller = GlobalStats.g_modeOneShot;
			modeMelee = GlobalStats.g_modeMelee;
			modeThrowLT = GlobalStats.g_modeThrowLT;
			modeFriendlyFire = GlobalStats.g_modeFriendlyFire;
			
			setVoices = GlobalStats.g_setVoices;
			setSpawnSnd = GlobalStats.g_setSpawnSnd;

			volSnd = GlobalStats.g_volSound;
			volMusic = GlobalStats.g_volMusic;

			setAntiSpawnKill = GlobalStats.g_setAntiSpawnKill;


		//  CONTROLLER ANPASSUNGEN
			ctrl_flipY = GlobalStats.g_ctrl_flipY;
			ctrl_deadzFact = GlobalStats.g_ctrl_deadzFact;

		//  TEAM MULTIPLAYER?
			isTeamGame = GlobalStats.g_isTeamGame;
			// teamPlayer keeps its inspector value unless a team game is set.
			if(isTeamGame)
			{
				teamPlayer = GlobalStats.g_teamPlayer;
			}
		}
	}


	void Start () 
	{
		// Set the GUI object visibility if necessary
		toggleCursor(false);

		// The announcer sources are created as children at this object's position, with the sound
		// volume; playAnnouncer plays them by index.
		announceSrc = new AudioSource[announceClips.Length];

		for(int i=0; i<announceClips.Length; i++)
		{
			GameObject playa = new GameObject ("AudioPlayer");
			playa.transform.parent = gameObject.transform;

			announceSrc[i] = playa.AddComponent ("AudioSource") as AudioSource;
			announceSrc[i].clip = announceClips[i];
			
			playa.transform.position = transform.position;
			announceSrc[i].rolloffMode = AudioRolloffMode.Linear;

			announceSrc[i].volume = volSnd;

		}

		camScript = GameObject.Find("_MainCam").GetComponent<Camera3>();


		// All four player objects are configured even when fewer play, so they must all exist in
		// the scene. playerPos collects four spawn points before players 3 and 4 are destroyed
		// below.
		for(int p=1; p<=4; p++)
		{
			allPlayers[p] = GameObject.Find("Player" + p);

			NewPlayerControl pCtrl = allPlayers[p].GetComponent<NewPlayerControl>();

			allPlayers[p].GetComponent<PlayerTalk>().voicesOn = setVoices;
			pCtrl.playSpawnSnd = setSpawnSnd;
			pCtrl.mySndVol = volSnd;
			
			print (pCtrl.mySndVol);
			pCtrl.isTeamGame = isTeamGame;
			pCtrl.teamID = teamPlayer[p];

			pCtrl.friendlyFire = modeFriendlyFire;

			pCtrl.antiSpawnKill = setAntiSpawnKill;	// Setzt die Zeit nach dem Respawn in der Player unverwundbar ist

			allPlayers[p].GetComponent<PlayerGames>().teamID = teamPlayer[p];

			// ctrl_flipY and ctrl_deadzFact are only assigned from Globals, which is why they are
			// checked for null. A flipped player gets -1 as the Y axis factor.
			if(ctrl_flipY != null)
			{
				if(ctrl_flipY[p])
				{
					pCtrl._y_axis_flip = -1;
				}
			}

			if(ctrl_deadzFact != null)
			{
				pCtrl.deadzone_fact = ctrl_deadzFact[p];
			}

			playerPos.Add(allPlayers[p].transform.position);
		}

		// bekommen im PlayerControl Script verschiedene Spawn-Positionen ( bei respawn )
		if(randomRespawn)
		{
			// Each active player receives this playerPos list as its respawn positions.
			for(int i=1; i<=anzPlayer; i++)
			{
				allPlayers[i].GetComponent<NewPlayerControl>().random_positions = playerPos;
			}
		}

		// Unused slots are removed from the highest number down. Destroy takes effect at the end
		// of the frame.
		if(anzPlayer < 4)
		{
			Destroy(GameObject.Find("Player4"));
		}
		
		if(anzPlayer < 3)
		{
			Destroy(GameObject.Find("Player3"));
		}
		
		// Both coroutines run side by side. WaitAfterStart sets the camera targets after half a
		// second, and StartSplash keeps the players frozen until the intro text is gone.
		StartCoroutine("WaitAfterStart");
		StartCoroutine("StartSplash");		

		prepareGame();
	}

	
	IEnumerator WaitAfterStart()
	{
		yield return new WaitForSeconds(0.5f);
		
		ScoreOutput.setScore(Scores, anzPlayer);	// Zeigt das Punktebrett an

		// Set Spieler für die Kamera
		Transform[] aray = camScript.players;
		// Writes into the camera's own players array, with slot i holding player i+1, for the
		// first anzPlayer slots.
		for(int i=0; i<anzPlayer; i++)
		{
			aray.SetValue(allPlayers[i+1].transform, i);
		}
	}


	/// <summary>
	/// Removes the laptop unless the mode is Capture the Laptop (1) and the bomb unless it is Time
	/// Bomb (3). In Time Bomb a new bomb named "Bomb" is spawned at the origin.
	/// </summary>
	void prepareGame()
	{
		// Falls Laptoptod, Laptop löschen

		if(gameMode != 1){ Destroy(GameObject.Find("Laptop")); }

		// Falls Bomb, Bomb löschen
		if(gameMode != 3){ Destroy(GameObject.Find("Bomb")); }

		if(gameMode == 3)
		{
			Object newBomb = Instantiate(prefBomb, Vector3.zero, Quaternion.Euler(Vector3.zero)); // Muss unten liegen
			newBomb.name = "Bomb";
		}

		// --- AUDIO / MUSIC ---

		// "Background Music"
		if(volMusic > 0.0f && musicTrack != null)
		{
			GameObject playa = new GameObject ("AudioPlayer");
			playa.transform.parent = gameObject.transform;

			musicSrc = playa.AddComponent ("AudioSource") as AudioSource;
			musicSrc.clip = musicTrack;
			
			playa.transform.position = transform.position;
			musicSrc.rolloffMode = AudioRolloffMode.Linear;

			musicSrc.loop = true;
			musicSrc.volume = volMusic;

			musicSrc.Play();
		}

		// Spiel-Lautstärke

		AudioSource camAudio = GameObject.Find("_MainCam").GetComponent<AudioSource>();
		if(camAudio != null)
		{
			// Scales the camera's current volume by the sound setting, e.g. 0.8 × 0.5 = 0.4.
			camAudio.volume = camAudio.volume*volSnd;
		}
		
		audio.volume = volSnd;

	}


	/// <summary>
	/// Checks only the goal of the current mode and starts gameoverCR for the player who meets it.
	/// Kills must equal the goal exactly (20 ends at 20), and Downloads and Disks must reach
	/// theirs. In Time Bomb a player is chosen once BombKills falls to the negative goal, e.g. 15
	/// bomb deaths give -30 &lt;= -30.
	/// </summary>
	void checkGoals()
	{
		// A kill goal of 0 or less turns this check off, just as a download goal of 0 or less does
		// below.
		if(gameMode == 0 && gameGoals[0] > 0)
		{
			for(int i=1; i<=4; i++)
			{
				if(Kills[i] == gameGoals[0])
				{
					if(winner == 0)
					{
						print("Player " + i + " won after Kills!");
						winner = i;
						StartCoroutine(gameoverCR());
						break;
					}
				}
			}
		}
		
		if(gameMode == 1 && !gameOver)
		{
			for(int i=1; i<=4; i++)
			{
				if(Downloads[i] >= gameGoals[1] && gameGoals[1] > 0)
				{
					print("Player " + i + " hat " + Downloads[i] + " von " + gameGoals[1]);
					
					winner = i;
					StartCoroutine(gameoverCR());
				}
			}
		}
			
		if(gameMode == 2)
		{
			for(int i=1; i<=4; i++)
			{
				if(Disks[i] >= gameGoals[2])
				{
					if(winner == 0)
					{
						print("Player " + i + " won after Disks!");
						winner = i;
						StartCoroutine(gameoverCR());
						break;
					}
				}
			}
		}
		
		if(gameMode == 3 && gameGoals[3] < 0)
		{

			for(int i=1; i<=4; i++)
			{
				if(BombKills[i] <= gameGoals[3])
				{
					if(winner == 0)
					{
						print("Player " + i + " lost after Bombkills!");
						winner = i;
						StartCoroutine(gameoverCR());
						break;
					}
				}
			}
		}

	}
	
	/// <summary>
	/// Runs when the timer expires and decides by Scores, which refers to the array shown last.
	/// Array.IndexOf from index 1 over anzPlayer entries admits only numbers found in
	/// teamPlayer[1..anzPlayer]. Most modes take the highest score. Time Bomb takes the lowest,
	/// most negative score as the loser. A second entry with the same value sets drawGame, and
	/// winner keeps the first one found because the comparison is strict.
	/// </summary>
	void checkGoalsTime()
	{
		if(winner == 0)
		{
			if(gameMode != 3) // Kills, Laptop, Disks
			{
				int firsthighestScore = -999;
				int sametimeCounter = 0;
				
				for(int i=1; i<=4; i++)
				{
					if(Scores[i] > firsthighestScore && System.Array.IndexOf(teamPlayer, i, 1, anzPlayer) >= 0)
					{
						firsthighestScore = Scores[i];
						winner = i;
					}
				}
				
				for(int i=1; i<=4; i++)
				{
					if(Scores[i] == firsthighestScore && System.Array.IndexOf(teamPlayer, i, 1, anzPlayer) >= 0)
					{
						sametimeCounter++;
					}
				}
				
				if(sametimeCounter > 1)
				{
					drawGame = true;
				}
				
			} else {	// Time Bomb

				int firsthighestScore = 999;
				int sametimeCounter = 0;
				
				for(int i=1; i<=4; i++)
				{
					if(Scores[i] < firsthighestScore && System.Array.IndexOf(teamPlayer, i, 1, anzPlayer) >= 0)
					{
						firsthighestScore = Scores[i];
						winner = i;
					}
				}
				
				for(int i=1; i<=4; i++)
				{
					if(Scores[i] == firsthighestScore && System.Array.IndexOf(teamPlayer, i, 1, anzPlayer) >= 0)
					{
						sametimeCounter++;
					}
				}
				
				if(sametimeCounter > 1)
				{
					drawGame = true;
				}

			}
			
			StartCoroutine(gameoverCR(true));
		}	
		
	}



	void Update () 
	{
		
		// Pausing is refused during the start splash and after the game is over.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) // Escape / P
		{
			if(!gameOver && !starting)
			{
				stopGame(true);
			}
		}

		// Keeps the players frozen on every frame once the game is over.
		if(gameOver)
		{
			enablePlayers(false);
		}
	}
	
	/// <summary>
	/// killerID is a player number 1..4. A suicide counts -1 instead of +1, always in Kills and in
	/// Time Bomb also in BombKills. Kills keeps changing after game over, but the scoreboard only
	/// updates before it. Assigning Scores = Kills makes both names refer to the same array.
	/// </summary>
	public void setKills(int killerID, bool isSuicide)
	{
		int killScorePerPoint = 1;
		if(isSuicide)
		{
			killScorePerPoint = killScorePerPoint*-1;
		}


		Kills[killerID] += killScorePerPoint;

		if(!gameOver)
		{
			if( gameMode == 0)
			{
				ScoreOutput.setScore(Kills, anzPlayer);
				Scores = Kills;
			}
		}

		if(!gameOver)
		{
			if( gameMode == 3 && isSuicide)
			{
				BombKills[killerID] += killScorePerPoint;
				ScoreOutput.setScore(BombKills, anzPlayer);
				Scores = BombKills;
			}
		}

		checkGoals();
	}

	/// <summary>
	/// Counts one download unit, only in Capture the Laptop while the game runs. checkGoals is only
	/// called once the goal is reached.
	/// </summary>
	public void setDownload(int playerID)
	{
		if(!gameOver)
		{
			if( gameMode == 1)
			{
				Downloads[playerID]++;
				ScoreOutput.setScore(Downloads, anzPlayer);
				Scores = Downloads;
			}
		}

		if(Downloads[playerID] >= gameGoals[1])
		{
			checkGoals();
		}
	}

	/// <summary>
	/// Adds nrDisks in every mode but shows the totals only in Disk Collectors.
	/// </summary>
	public void setDisks(int playerID, int nrDisks)
	{
		Disks[playerID] += nrDisks;

		if(!gameOver)
		{
			if( gameMode == 2)
			{
				ScoreOutput.setScore(Disks, anzPlayer);
				Scores = Disks;
			}
		}

		checkGoals();
	}

	/// <summary>
	/// Each bomb death costs 2, so with the default goal of 30 (stored as -30) a player loses after
	/// 15 bomb deaths.
	/// </summary>
	public void setBombkill(int playerID)
	{
		int bombscore = 2;

		BombKills[playerID] -= bombscore;

		if(!gameOver)
		{
			if( gameMode == 3)
			{
				ScoreOutput.setScore(BombKills, anzPlayer);
				Scores = BombKills;
			}
		}

		checkGoals();
	}

	// Time Manager

	public IEnumerator runTimer()
	{
		// Restarts itself each second and lowers gameTime until it reaches 1 or the game ends,
		// then lowers it once more and calls checkGoalsTime. With 2 left: after one second it is 1
		// and the timer restarts, and after the next second it is 0 and the result is decided. It
		// is started by name so gameoverCR can stop it. It stalls while paused because
		// WaitForSeconds uses scaled time.
		yield return new WaitForSeconds(1);

		if(gameTime > 1 && !gameOver)
		{
			gameTime = gameTime-1;
			StartCoroutine("runTimer");
		} else {
			gameTime = gameTime-1;
			checkGoalsTime();
		}
		
		switch(gameTime)
		{
			case 120:
				playAnnouncer(2);
				break;
				
			case 60:
				playAnnouncer(3);
				break;
				
			case 30:
				playAnnouncer(4);
				break;
				
			case 10:
				playAnnouncer(5);
				break;
		}
	}
	


	/// <summary>
	/// Freezes the players and shows the mode's text for 3 seconds (0 in test mode). Then it hides
	/// the text, resets the time scale, starts the timer if time was set, and releases the players.
	/// The download count only appears for a positive goal, e.g. 64 gives "GET 64 DOWNLOADS".
	/// </summary>
	public IEnumerator StartSplash()
	{

		if(!testMode)
		{
			playAnnouncer(0);	// Welcome Announcer
		}

		// Spieler deaktivieren

		enablePlayers(false);
		
		starting = true;
		float splashTime = 3f;
		
		if(testMode){ splashTime = 0f; }
		
		// Act Image an

		msgTex.gameObject.SetActive(true);

		
		// Anzeige des Textes
		string startText = string.Empty;
		
		if(gameMode == 0){ startText = "GET READY!"; }
		
		if(gameMode == 1){ 
			string anzDownloads = ( gameGoals[1] > 0 ) ? gameGoals[1].ToString() + " " : string.Empty;
			startText = "GET " + anzDownloads + "DOWNLOADS\nFROM LAPTOP!"; 
			}
		
		if(gameMode == 2){ startText = "GET " + gameGoals[2] + " DISCS TO\nYOUR TERMINAL!"; }

		if(gameMode == 3){ startText = "GET RID OF THAT\nTIME BOMB!"; }
		
		msgText.text = startText;

		yield return new WaitForSeconds(splashTime);
		
		// Splash aus
		
		msgTex.gameObject.SetActive(false);
		starting = false;
		
		Time.timeScale = 1;

		// Start Timer

		if(gameTime > 0)
		{
			StartCoroutine("runTimer");
		}
		

		// aktiviere die Spieler

		StartCoroutine("hidePlayerNames");

		enablePlayers(true);

		if(!testMode)
		{
			playAnnouncer(1);		// FIGHT!
		}

	}

	/// <summary>
	/// Clears showPlayerNames three seconds after the players are released.
	/// </summary>
	IEnumerator hidePlayerNames()
	{
		yield return new WaitForSeconds(3f);
		showPlayerNames = false;
	}

	/// <summary>
	/// For a goal reached outside Capture the Laptop, this stops the timer, plays announcer 6 and
	/// freezes the players. It then runs a slow-motion flash at time scale 0.4: the light rises by
	/// 1 per step to 8 and falls by 0.5 back to 0. After that come the ragdoll camera and a 3
	/// second wait in scaled time, about 7.5 real seconds. Timeouts and laptop wins go straight to
	/// the splash.
	/// </summary>
	public IEnumerator gameoverCR(bool timeout = false)
	{
		if(gameMode != 1 && timeout == false)
		{
			StopCoroutine("runTimer");

			float bulletDuration = 3f;

			if(musicSrc != null)
			{
				musicSrc.Stop();
			}
			playAnnouncer(6);
			
			BullettimeLight.enabled = true;
			
			enablePlayers(false);
			
			// Playeranimationen auf Stop => kein Teleport bei gameoverSplash
			for(int i=1; i<=anzPlayer; i++)
			{
				allPlayers[i].GetComponent<NewPlayerControl>().gameOver = true;
			}
			
			Time.timeScale = 0.4f;

			while(BullettimeLight.intensity < 8)
			{
				BullettimeLight.intensity ++;
				yield return new WaitForSeconds(0.005f);
			}

			while(BullettimeLight.intensity > 0)
			{
				BullettimeLight.intensity -= 0.5f;
				yield return new WaitForSeconds(0.005f);
			}


			camScript.ragdollCam();


			
			yield return new WaitForSeconds(3f);

		} else {


			StartCoroutine("gameoverSplash");
		}
		
		// After the slow-motion branch the scale is still 0.4, so the splash starts here. In the
		// other branch it is normally 1, so the splash is not started a second time.
		if(Time.timeScale != 1)
		{
			StartCoroutine("gameoverSplash");
		}
		
	}


	/// <summary>
	/// Restores normal time, builds the result text and chooses which slots the winner camera
	/// shows. It then marks the game over, shows the game-over panel after 3 seconds, and returns
	/// to the main menu after 300 seconds.
	/// </summary>
	public IEnumerator gameoverSplash()
	{
		Time.timeScale = 1;

		string resultText = string.Empty;

		if(drawGame)
		{
			resultText = "Win Win Situation.";
		} else {
				string strGroup = "Player " + winner;
				
				if(isTeamGame)
				{
					strGroup = "Team ";
					string[] teamname = new string[]{"Indigo", "Emerald", "Orchid", "Sepia"};
					// Team numbers 1..4 map to these names through winner-1.
					strGroup += teamname[winner-1];
				}

				if(gameMode == 3)
				{
					resultText = strGroup + " lost!";

					// Abschließende Cam Bedingung
					bool[] camScriptHandler = new bool[4];
					for(int i=1; i<=anzPlayer; i++)
					{
						if(allPlayers[i] != null)
						{
							NewPlayerControl actPlCtrl = allPlayers[i].GetComponent<NewPlayerControl>();

							if(actPlCtrl.teamID == winner)
							{
								camScriptHandler[i-1] = false;
							}

							if(actPlCtrl.teamID != winner)
							{
								actPlCtrl.anim.SetBool("armed", false);
								actPlCtrl.anim.SetTrigger("win");
								camScriptHandler[i-1] = true;
							}	
						}
					}
					camScript.setWinnerCam(camScriptHandler); // Siegerkamera an

				} else {
					resultText = strGroup + " won!";

					// Abschließende Cam Bedingung
					bool[] camScriptHandler = new bool[4];
					for(int i=1; i<=anzPlayer; i++)
					{
						if(allPlayers[i] != null)
						{
							NewPlayerControl actPlCtrl = allPlayers[i].GetComponent<NewPlayerControl>();

							if(actPlCtrl.teamID != winner)
							{
								camScriptHandler[i-1] = false;
							}
							
							if(actPlCtrl.teamID == winner)
							{
								// Stops each winner's horizontal motion but keeps vertical
								// velocity before the win animation.
								allPlayers[i].rigidbody.velocity = new Vector2(0, allPlayers[i].rigidbody.velocity.y);
								actPlCtrl.anim.SetBool("armed", false);
								actPlCtrl.anim.SetTrigger("win");
								allPlayers[i].GetComponent<PlayerTalk>().playTalk("win" , actPlCtrl.PlayerID*0.5f, actPlCtrl.PlayerID);
								camScriptHandler[i-1] = true;
							}	
						}
					}
					camScript.setWinnerCam(camScriptHandler); // Siegerkamera an
				}

		}

			msgText.text = resultText;

			msgTex.gameObject.SetActive(true);

		// Focus Buttons

			EventSystemManager.currentSystem.SetSelectedGameObject(btReplay.gameObject, null);

			toggleCursor(true);

			if(!testMode)
			{
			// Tints the message image with the winner's team color at alpha 180. teamColors comes
			// from Globals, so test mode skips this.
			msgTex.GetComponent<Image>().color = new Color32(teamColors[winner].r, teamColors[winner].g, teamColors[winner].b, 180);
			}
			
			audio.Play ();
			
			gameOver = true;

			// Playeranimationen auf Stop => kein Teleport bei gameoverSplash
			enablePlayers(false);

			yield return new WaitForSeconds(3f);

			panelGameover.gameObject.SetActive(true);

			yield return new WaitForSeconds(300);
			Application.LoadLevel("MainMenu");


	}


	/// <summary>
	/// Toggles pause, and passing false always resumes. Pausing sets the time scale to 0, which
	/// also halts WaitForSeconds coroutines such as runTimer, and focuses the resume button.
	/// </summary>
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
		// The time scale is global and persists across scene loads, so it is reset before
		// reloading.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
		
	}

	public void quitGame()
	{
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}

	// Player
	void enablePlayers(bool toggle)
	{
		// Skips destroyed slots and resets the animator's Speed parameter to 0 so the run
		// animation stops.
		foreach(GameObject player in allPlayers)
		{
			if(player != null)
			{
				player.GetComponent<NewPlayerControl>().canMove = toggle;
				player.GetComponent<NewPlayerControl>().anim.SetFloat("Speed", 0);
			}
			
		}		
	}
	
	/// <summary>
	/// Returns true only when every active player's State differs from 80. Slots 1..anzPlayer must
	/// still exist.
	/// </summary>
	public bool allPlayersAlive()
	{
		int deadOnes = 0;
		
		for(int i=1; i<=anzPlayer; i++)
		{
			if(allPlayers[i].GetComponent<NewPlayerControl>().State != 80)
			{
				deadOnes ++;
			}
			
		}
		
		if(anzPlayer == deadOnes)
		{
				return true;
		}
		
		return false;
	}


	void playAnnouncer(int val)
	{
		// With voices off, every announcer clip stays silent, including the time warnings.
		if(setVoices)
		{
			announceSrc[val].Play();
		}
	}
	
	
	// Nur Standalone
	void toggleCursor(bool putOn)
	{
		// Cursor visibility is only changed in the standalone Mac and Windows players.
		if(Application.platform == RuntimePlatform.OSXPlayer
		   || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Screen.showCursor = putOn;
		}
	}
}
