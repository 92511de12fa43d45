using UnityEngine;

public class Globals : MonoBehaviour 
{

	// MULTIPLAYER
	public bool lastGameMultiplayer;
	public int g_anzPlayer = 2;
	public int g_gameTime = 5;

	// Game Mode + Optionen

	public int g_gameMode;					// Um welchen Spiel-Modus geht es?

	public int[] g_gameGoals;
	public string[] g_gameGoalsUnits;
	public int[]   g_gameGoalsSteps;
	public int[]   g_gameGoalsMax;

	public int g_goalDLs;

	public int g_nrDisksSim = 5;

	public string[] g_lvl_links;
	public string[] g_lvl_names;
	public int g_level;

/* mulitplayer */
	public bool[] g_ctrl_flipY = new bool[5];						// Sollten die Sticks der Player umgekehrt werden? z.B. [1], [3] -> true; [2], [4] -> false
	public float[] g_ctrl_deadzFact = new float[]{0, 1, 1, 1, 1};	// Deadzone fact für jeden Player (0, 1, 1, 1, 1) => Player (ID 0 ist NPC)

	public bool g_isTeamGame;	// Wird im Team gespielt?
	public int[] g_teamPlayer;	// Player auf bestimmten Teams

	public Color32[] g_teamColors;

	public bool g_modeOneShot = true;		// Player killed sich selbst mit einem Schuss
	public bool g_modeFriendlyFire;			// Kann man den Mitspieler verletzen?
	public bool g_modeMelee = true;			// Melee Angriffe erlaubt?
	public bool g_modeThrowLT = true;		// Laptop und Bombe werfen

	public bool g_setVoices;				// Voice Files abspielen
	public bool g_setSpawnSnd;				// Batman Funk Sound abspielen

	// ANTI SAPWN KILL
	public float g_setAntiSpawnKill = 1.0f;			// Wie lange sind die Player nach dem Spawn unverwundbar ?

	// ORDERLY POINTS

	public int g_ModeOrderPoint;
	/// <summary>
	/// The modes offered in order; mode 2 is not in this list.
	/// </summary>
	public int[] g_ModeOrder = new int[]{ 0, 1, 3 };
	public string[] g_selGameModes = new string[]{"Death Match", "Capture the Laptop", "Disk Collectors", "Time Bomb"};
	public string[] g_selGameModesInfo = new string[]{"Kill as much enemies as you can in this classic shootout.", "Your mission is to capture the laptop. Carry it to obtain all the data before the others do!", "Collect the data disks and bring them home to your terminal.", "Get rid of the timed bomb before it explodes."};

	// Ammo Boxen für jeweiliges Level
	public bool[] ammobox_guns;
	public bool[] ammobox_secWeapons;
	public bool[] ammobox_objects;


	// Audio Einstellungen
	public float g_volSound = 0.5f;
	public float g_volMusic = 0.5f;


	void Awake()
	{
		// The goals per mode are kills, downloads, disks and bomb kills, matching the indices of
		// the units, steps and max arrays.
		g_gameGoals      = new int[]{20, 64,  10, 30};
		g_gameGoalsUnits = new string[]{"Kills", "Bytes",  "Disks", "Bombkills"};
		g_gameGoalsSteps = new int[]{5, 32,  5, 10};
		g_gameGoalsMax   = new int[]{20, 192, 20, 50};

		g_lvl_links = new string[]{"lvl_sewer", "lvl_hotel", "lvl_cargo"};
		g_lvl_names = new string[]{"The Sewer", "Hotel", "The Docks"};

		// Index 0 is unused, and each player starts on their own team, with the team id equal to
		// the player number.
		g_teamPlayer = new int[] { 0, 1, 2, 3, 4 };		// Jeder Player ist sein eigenes Team (Spieler mit der Nr. kommen im Index (1-4) vor) 
		// Team colours are indexed by team id, and slot 0 is black.
		g_teamColors = new Color32[]{new Color32(0,0,0,255), new Color32(113,128,197,255), new Color32(110,180,42,255), new Color32(214,2,164,255), new Color32(148,105,50,255)};

		// Singleton Settings

		DontDestroyOnLoad(this);
		
		// When a _Globals object already exists, this newly loaded copy removes itself so that
		// settings from earlier scenes are kept.
		if (FindObjectsOfType(GetType()).Length > 1)
		{
			Destroy(gameObject);
		}
	}


	public void changeStatic(int gameGoal, int value)
	{
		// Um die DLs nach einem goalStatt DLs in Kills + anderem Max Wert zu modifizieren... Hat irgendwie nich geklappt

		// Goal = 0 : kills
		// Goal = 1 : DLs
		// Goal = 2 : disks
		g_goalDLs = g_gameGoals[1];
	}

	/// <summary>
	/// Undoes per-match changes: the saved download goal comes back and the bomb goal becomes
	/// positive again.
	/// </summary>
	public void resetGoals()
	{
		if(g_goalDLs > 0)
		{
			g_gameGoals[1] = g_goalDLs;
		}

		if(g_gameGoals[3] < 0)
		{
			g_gameGoals[3] *= -1; 
		}
	}


	// Use this for initialization
	void Start () 
	{
	}
}
