/*
 * Drives one character in a 2D side-on shooter: it reads a human player's axes and buttons, or
 * runs a simple ray-based AI when PlayerID is 0. Input is latched into do_* flags in Update and
 * used up in FixedUpdate by MovePlayer, which handles punching, shooting, throwing, jumping,
 * crouching, rolling, taking cover and walking. An integer State drives it all, and its setter
 * runs exit and enter actions for each change. Death goes through Kill, which sets State 80; that
 * spawns a ragdoll corpse, and for human players in a multiplayer game it schedules SetSpawnPos,
 * Respawn and the end of invincibility with timed Invoke calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NewPlayerControl : MonoBehaviour
{
	private bool debugMode = false;
	/// <summary>
	/// Added straight to vertical velocity in Jump, so a jump from rest starts at 21 units per
	/// second upward.
	/// </summary>
	private const float JUMP_FORCE = 21.0f;
	/// <summary>
	/// Extra downward acceleration while airborne and rising (counter) or falling (fall);
	/// MovePlayer scales both by the step time, so with a 0.02 s step that is 60 and 70 units/s² on
	/// top of normal gravity.
	/// </summary>
	private const float GRAVITY_JUMP_COUNTER_FORCE = 3000.0f;
	private const float GRAVITY_FALL_FORCE = 3500.0f;
	/// <summary>
	/// Half-width between the two downward ground rays and their length, measured from the body's
	/// centre.
	/// </summary>
	private const float GROUND_CHECK_RANGE_H 	= 0.4f;
	private const float GROUND_CHECK_RANGE_V 	= 1.8f;
	/// <summary>
	/// Radius of the OverlapSphere that finds punch targets and the force that pushes a punched
	/// player along x.
	/// </summary>
	private const float MELEE_RANGE 			= 1.8f;
	private const float MELEE_FORCE 			= 16000.0f;
	/// <summary>
	/// Multiplied by the step time and written to velocity each physics step; with a 0.02 s step,
	/// walking gives 12, cover 0.8 and rolling 16 units per second, while air control is an
	/// acceleration of 4.
	/// </summary>
	private const float SPEED_WALK 				= 600.0f;
	private const float SPEED_COVER 			= 40;
	private const float SPEED_ROLL 				= 800.0f;
	private const float SPEED_AIR 				= 200.0f;
	
	/// <summary>
	/// Horizontal stick values beyond ±0.4 count as a direction; crouching only turns into a roll
	/// past ±0.6.
	/// </summary>
	private const float JOY_X_DEAD_ZONE = 0.4f;
	private const float JOY_X_ROLL_DEAD_ZONE = 0.6f;

	// Weapon settings
	private float[] guns_YAcc 		= {0.6f, 3.0f, 2.0f};
	/// <summary>
	/// Parallel per-gun tables, all indexed by actGun (three entries each, gun 0 being the built-in
	/// pistol); e.g. gun 1 fires 5 pellets with up to ±3° random pitch, once per second, each
	/// living 0.3 s.
	/// </summary>
	private int[] guns_NrBullets 	= {1, 5, 1};
	private float[] guns_Damage 	= {22.0f, 22.0f, 22.0f};
	private float[] guns_Speed 		= {120.0f, 100.0f, 120.0f};
	private float[] guns_Lifetime 	= {1.0f, 0.3f, 0.25f};
	private float[] guns_LineWidth 	= {0.2f, 0.1f, 0.15f};
	private bool[] guns_AutoFire 	= {false, false, true};
	private float[] guns_Firerate 	= {0.5f, 1.0f, 0.09f};
	private float[] guns_Force 		= {10.0f, 7.0f, 5.0f};
	private bool[] guns_Rifle 		= {false, true, false};
	/// <summary>
	/// Throw charge gained per second while the throw button is held, and the point where charging
	/// stops; full charge takes about 1.43 s.
	/// </summary>
	private float throwPowerGain 	= 70.0f;
	private float throwPowerMax 	= 100.0f;
	// end	
	
	public bool ismultiplayGame = true;
	
	public float health 			= 1.0f; 
	private float initHealth;												// save the current health at the beginning
	private bool vincible 			= true; 
	/// <summary>
	/// Seconds of invincibility added after the 2 s respawn delay before vincible turns true again.
	/// </summary>
	public float antiSpawnKill 		= 2.0f; 								// give a player invincibility a few seconds after spawn
	
	public bool gameOver 			= false;
	
	public bool canMove 			= true;
	
	public int PlayerID; 
	public int teamID;
	public bool isTeamGame;
	
	private float rotatioFact 		= 1.0f;
	public bool friendlyFire; 												// set the behaviour between team members
	
	/// <summary>
	/// Shots left on a picked-up gun; it drops by one per shot and afterShot returns to the pistol
	/// only when it reaches exactly 0, so the default -1 never runs out.
	/// </summary>
	public int gunRounds = -1;
	/// <summary>
	/// -1 while crouching, 1 while in cover, 0 otherwise.
	/// </summary>
	public int activate 			= 0; 									// turn on/off stuff
	/// <summary>
	/// Set to the new activate value only on the first step it changes from 0, then sent once to a
	/// touching trigger in OnTriggerStay and cleared.
	/// </summary>
	private int activImpulse		= 0;
	
	public GameObject Bullet;
	public GameObject Corpse; 												// player character's corpse prefab
	
	public GameObject Gun;													// pivot gameobject for gun
	public GameObject ThrowObj; 											// storing object for throwing
	
	public GameObject Model;												// player model
	public Transform  rightHand;											// attachment point of weapons
	public ParticleEmitter muzzleFlash;
	public ParticleSystem meleeFlash;
	public Light muzzleLight;
	public Light spawnLight;
	
	private Camera3 mainCam;
	private SkinnedMeshRenderer mySkinMeshRenderer;
	public MeshRenderer fedoraMesh;
	public Texture myMaterial;
	public Texture[] allMaterials;
	public Color fedoraColor;
	public Transform[] indicators;
	public Material[] indicMaterials;
	public Color myColor;
	private Transform myIndictator = null;

	private float yVelocity = 0; 											// Åenkrechter Vektor
	private float speed 			= 10.0f; 								// Bewegungsgeschwindigkeit

	private Vector3 rotatio 		= new Vector3(0, 0, 0);
	// gun variables
	public int testGun 				= 0;
	public int actGun 				= 0; 									// gun 0 is a pistol
	public GameObject actGunObj;
	public AudioSource actGunSnd;
	public GameObject[] ExtraGuns; 											// array with prefabs of spawned weapons
	private float nextFire;
	// seconday weapons
	public GameObject[] secWeapons; 										// array with prefabs of throwable weapons
	public GameObject actSecWeapon;
	private int secWeapRounds;
	private float throwPower 		= 0.0f;
	// end
	
	// AI specific variables
	public float responseTime 		= 3.0f;
	private bool isBusy 			= false; 								// blocks the A.I. from spamming certain actions
	private bool isRunning 			= false; 								// following a goal
	private float viewfieldRWD 		= 7.0f;
	public bool seesPlayer 			= false;
	private float safeDist 			= 15.0f; 								// distance at which the AI approaches the player
	private Vector2 nextGoal;
	private float yHitPos 			= 0.0f; 								// relative height of hit damage on the enemy
	private int killBulletDir 		= 0;
	private Vector3 bulletPos;
	public List<Vector3> random_positions = new List<Vector3>();			// array store positions for random spawn
	// end
	
	public bool carryObj 			= false;
	
	private PlayerGames plGames;
	private PlayerTalk plTalk;
	
	private bool lastKillBySuicide 	= false;
	
	// sounds
	public float mySndVol = 0.0f;
	public AudioClip[] audioClips;
	private AudioSource[] audioSources;
	public bool playSpawnSnd 		= false;
	// end
	
	// animations
	public Animator anim;
		
	// control settings
	public int _y_axis_flip 		= 1; 									// 1 is up, -1 is down
	
	private GameObject temp_gameobject;
	private Vector3 my_spawn;
	private Vector3 my_collider_size;
	private Vector3 my_collider_center;
	private Vector3 my_model_scale;
	private Vector3 my_model_position;
	private Vector3 my_punch_start;
	private Vector3 temp_velocity;
	private Vector3 temp_position;
	private Vector3 temp_direction;
	private Vector3 headSpace;
	
	private Quaternion my_direction;
	
	private float my_dir_float;
	
	private Vector2 joystick 		= Vector2.zero;
	public Vector2 plInput 			= Vector2.zero;
	private float my_x_direction;
	
	private float temp_distance;
	private float f;
	
	private bool do_melee 			= false; 								// controls melee combat 
	private bool do_jump 			= false; 								// controls jumping 
	private bool do_duck 			= false; 								// controls ducking 
	private bool do_fire 			= false; 								// controls shooting 
	private bool do_cover 			= false; 								// controls cover switches
	private bool do_throw 			= false; 								// controls throwing 
	private bool do_throw_exit 		= false; 								// holds input for throwing (releasing the button)
	
	private bool grounded; 													// true if character is touching the ground
	private int i;
	
	private BoxCollider my_collider;
	private RaycastHit hit;
	
	public LayerMask maskNoEnemy;
	private LayerMask maskNoPlayer = -257;
	private Collider[] _close_colliders;
	
	/// <summary>
	/// States used here: 0 reset/spawn, 10 standing, 20 crouched, 30 rolling, 35 getting up in the
	/// air, 40 cover, 70 knocked down, 80 dead.
	/// </summary>
	private int _state = 0;
	/// <summary>
	/// Divided once by deadzone_fact in afterStart; e.g. a factor of 2 makes the vertical dead zone
	/// 0.2.
	/// </summary>
	private float JOY_Y_DEAD_ZONE = 0.4f;
	public float deadzone_fact = 1.0f;
	/// <summary>
	/// Assigning State runs the exit code for the old state and the entry code for the new one,
	/// even when the value is the same; the field only changes at the end.
	/// </summary>
	public int State {
		get {
			return _state;
		}

		set {
			// Code for OnExitState
			switch (_state) {
				case 0:
					break;
				case 10:
					break;
				case 20:
					break;
				case 30:
					break;
				case 35:
					break;
				case 40:
					this.rigidbody.MoveRotation(my_direction);
					this.rigidbody.MovePosition(new Vector3(transform.position.x,transform.position.y, 0.0f));
					break;
				case 50:
					break;
				case 60:
					break;
				case 70:
					break;
				// While dead, any new state except 0 is rejected, so hits or input can't pull a
				// corpse out of state 80; only Respawn's State = 0 gets through.
				case 80:
					if (value != 0)
						return;
					break;
			}

			// Code for OnEnterState
			switch (value) {
				// Full reset used on spawn and respawn: it also reactivates the GameObject that
				// SpawnCorpse turned off and restores the model and collider that crouching
				// changed. Update then moves state 0 on to 10 on the next frame.
				case 0:
					plGames.loseLaptop();
					transform.parent = null;
					health = initHealth;
					carryObj = false;
					throwPower = 0.0f;
					this.rigidbody.isKinematic = false;
					gameObject.SetActive(true);
					if (lastKillBySuicide)
						plTalk.playTalk( "spawnAfterSuicide", 0.0f, 1.5f);
					else
						plTalk.playTalk( "spawn", 0.0f, 1.5f);
					transform.rotation = Quaternion.identity;
					Model.transform.localScale = my_model_scale;
					Model.transform.localPosition = my_model_position;
					my_collider.size = my_collider_size;
					my_collider.center = my_collider_center;
					this.rigidbody.velocity = Vector3.zero;
					
					// The indicator spin and spawn sound are only for human players.
					if (PlayerID != 0)
						StartCoroutine(afterSpawn());
					
					break;
				case 10:
					break;
				case 20:
					break;
				case 30:
					// Rolls last a fixed 0.5 s before GetUp; knockdowns (state 70) last 1 s.
					Invoke("GetUp", 0.5f);
					break;
				case 35:
					break;
				case 40:
					// Cover stores the current facing and pushes the body to z = 1; leaving state
					// 40 restores that facing and moves it back to z = 0.
					my_direction = this.transform.rotation;
					this.rigidbody.MovePosition(new Vector3(transform.position.x,transform.position.y, 1.0f));
					break;
				case 50:
					break;
				case 60:
					break;
				case 70:
					Invoke("GetUp", 1.0f);
					break;
				case 80:
					// Corpse creation is a coroutine because it waits for physics steps before and
					// after spawning the ragdoll.
					StartCoroutine(SpawnCorpse());
					break;
			}

			_state = value;
		}
	}
	
	
	// Use this for initialization
	void Start () 
	{	
		// The quaternion's y component is 0 when the body faces right (identity), giving +1; a
		// 180° turn about y gives -1.
		my_dir_float = -1.0f;
		if(transform.rotation.y == 0){ my_dir_float = 1.0f; }
		
		// A random start time keeps several idle characters from animating in step.
		anim.Play("Idle", 0, UnityEngine.Random.Range(0f, 1f));
		
		Vector3 headSpace = this.transform.TransformDirection(new Vector3(0,1,0));
		
		initHealth = health;
		
		if (GameObject.Find("_MainCam")!=null)
			mainCam = GameObject.Find("_MainCam").GetComponent<Camera3>();
		
		plGames = transform.root.GetComponent<PlayerGames>();
		plTalk = transform.root.GetComponent<PlayerTalk>();
		
		mySkinMeshRenderer = transform.FindChild("Player 1").FindChild("AdultMaleLowPoly").GetComponent<SkinnedMeshRenderer>();
		if (myMaterial != null) 
		{
			mySkinMeshRenderer.renderer.material.mainTexture = myMaterial;
			fedoraMesh.renderer.material.color = fedoraColor;
		}
		else
		{
			// With no preset texture, the skin comes from allMaterials by PlayerID-1, so player 1
			// uses the first entry.
			mySkinMeshRenderer.renderer.material.mainTexture = allMaterials[PlayerID-1];
			myMaterial = allMaterials[PlayerID-1];
		}

		if (GameObject.Find("_MainScript")!=null)
			mySndVol = GameObject.Find("_MainScript").GetComponent<MainGame>().volSnd;
		if (GameObject.Find("_MainScript1P")!=null)
			mySndVol = GameObject.Find("_MainScript1P").GetComponent<MainGame1P>().volSnd;
		
		// One child AudioSource per clip, each scaled by the game's sound volume; later code plays
		// indexes 0 (hits and punches), 2 (the first gun sound) and 3 (spawn), so these uses need
		// at least four clips.
		audioSources = new AudioSource[audioClips.Length];
        for (int c = 0; c < audioClips.Length; c++)
        {   
            GameObject soundPlayer = new GameObject("AudioPlayer");
            soundPlayer.transform.parent 	= gameObject.transform;
            soundPlayer.transform.position 	= gameObject.transform.position;
            audioSources[c] 				= (AudioSource)soundPlayer.AddComponent(typeof(AudioSource));
            audioSources[c].clip 			= audioClips[c];
            audioSources[c].playOnAwake 	= false;
			audioSources[c].rolloffMode 	= AudioRolloffMode.Linear;
            audioSources[c].volume 		   *= mySndVol;
        }
		
		// The pistol starts with the third clip; addGun later replaces actGunSnd with the held
		// gun's own AudioSource.
		actGunSnd 				= audioSources[2];
		actGunSnd.rolloffMode 	= AudioRolloffMode.Linear;
		
		if (testGun > 0) {
			addGun(testGun);
		}
		
		if (PlayerID > 0)
			plTalk.globVol = mySndVol;
		
		my_spawn 				= this.transform.position;
		
		my_collider 			= this.rigidbody.collider as BoxCollider;
		my_collider_center 		= my_collider.center;
		my_collider_size 		= my_collider.size;
		
		my_model_scale 			= Model.transform.localScale;
		my_model_position 		= Model.transform.localPosition;
		
		joystick 				= Vector2.zero;
		plInput = Vector2.zero;
		
		// The AI's responseTime gets a random shift of up to ±0.2 s so several AI characters don't
		// react in step.
		if (PlayerID != 0)
			anim.SetBool("armed", true);
		else 
			responseTime += UnityEngine.Random.Range(-10.0f, 10.0f)/50.0f;
		
		// The indicator and colours are set up 0.1 s later in afterStart, after Start has run.
		Invoke("afterStart",0.1f);
	}
	
	void afterStart() {
		// Runs once, so the dead zone is divided only one time.
		JOY_Y_DEAD_ZONE /= deadzone_fact;
		
		if (PlayerID != 0) {
			// In multiplayer the colour comes from the team's indicator material; otherwise it
			// always uses material 1.
			myColor 			= ismultiplayGame ? indicMaterials[teamID].color : indicMaterials[1].color;
			
			// The per-player indicator prefab is placed at the pose of indicators[0], parented to
			// the player, and then indicators[0] itself is hidden.
			myIndictator 		= Instantiate(indicators[PlayerID], indicators[0].position, indicators[0].rotation) as Transform;
			myIndictator.gameObject.SetActive(ismultiplayGame);
			myIndictator.parent = transform;
			myIndictator.FindChild("default").GetComponent<MeshRenderer>().renderer.material.color = myColor;
			
			fedoraColor 		= myColor * 0.65f;
			fedoraMesh.renderer.material.color = fedoraColor;
		}
		indicators[0].gameObject.SetActive(false);
	}
	
	// READ ALL INPUTS ////////////////
	void Update () 
	{
		// Only reads input in states where control is allowed; state 0 just moves on to standing.
		switch(State)
		{
		case 0: State = 10;	break;
		case 30:			break; // Cant move while rolling
		case 70:			break; // Cant move while you are knocked out
		case 80:			break; // Cant move while you are dead
		default: ReadInput();	break;
		}
		
		//DEBUG
		if (Input.GetKeyUp(KeyCode.Alpha0)) {
			debugMode = !debugMode;
		}
		
	}
	
	void FixedUpdate() 
	{
		// Ground state is refreshed before movement so jumping and air forces use this step's
		// result; falling below y = -60 counts as a kill with killer 0, which Kill treats as
		// suicide.
		CheckGround();
		
		if (canMove)
			MovePlayer();
		
		
		// FALL OF MAP
		if (transform.position.y < -60)
			Kill(0);

	}
	
	void OnGUI() {
		// Each player's debug line is drawn 40 pixels lower per PlayerID.
		if (debugMode)
			GUI.Label(new Rect(0, 40 * PlayerID, 400, 40),joystick.x+"/"+joystick.y+" | state: "+State+" | grounded: "+grounded+" | DZ_y: "+JOY_Y_DEAD_ZONE);
	}
	
	private void ReadInput()
	{
		// IDs 1–4 read their own named input axes and buttons; ID 0 is the AI. Other IDs read
		// nothing.
		switch (PlayerID) 
		{
		case 1: 					
			GetControl("Horizontal", "Vertical", "Jump1", "Fire1", "Melee1", "Throw1");
			break;
		case 2: 					
			// Players 2–4 pass their fire button in the melee slot too.
			GetControl("Horizontal2", "Vertical2", "Jump2", "Fire2", "Fire2", "Throw2");
			break;
		case 3: 					
			GetControl("Horizontal3", "Vertical3", "Jump3", "Fire3", "Fire3", "Throw3");
			break;
		case 4: 					
			GetControl("Horizontal4", "Vertical4", "Jump4", "Fire4", "Fire4", "Throw4");
			break;
		case 0:
			GetControlAI();
			break;
		}
	}
	
	private void GetControlAI()
	{
		// A second ray origin 0.25 below the fedora, used by calcDistanceFWD next to the
		// body-centre ray.
		bulletPos = new Vector3(fedoraMesh.transform.position.x,
			fedoraMesh.transform.position.y-0.25f,
				fedoraMesh.transform.position.z);

		// While idle, the AI scans forward and also casts a rear ray on the Player layer; a hit
		// behind makes it turn and stay busy for responseTime/3.
		if (!isBusy && !isRunning)
		{
			calcDistanceFWD();
		
			bool viewFieldEnemy = Physics.Raycast (transform.position, 
			                                       Vector3.left * my_dir_float, 
			                                       viewfieldRWD, 
			                                       1 << LayerMask.NameToLayer("Player"));
			
			if (viewFieldEnemy)
			{
				// Only the facing changes here; the next forward scan after the wait then sees the
				// player.
				flipEnemy();
			
				StartCoroutine("waitAfterFlip");
			}
			
			Debug.DrawRay (transform.position, Vector3.left * my_dir_float * viewfieldRWD, Color.red);
		}
		if (isRunning)
		{
			// The AI moves by setting the transform directly at speed units per second, not
			// through the rigidbody velocity.
			transform.position += transform.right * speed * Time.deltaTime;
			
			// Running stops once x has passed nextGoal.x in the facing direction, then the AI
			// scans again straight away.
			if (transform.position.x < nextGoal.x && my_dir_float == -1.0f || 
			    transform.position.x > nextGoal.x && my_dir_float == 1.0f)
			{
				isRunning = false;
				anim.SetFloat("Speed", Mathf.Abs(0));
				
				calcDistanceFWD();
			}
		}
	}
	
	private void calcDistanceFWD() 
	{
		RaycastHit enemyHit, bulletHit;
		// Both forward rays reach 100 units against maskNoEnemy; the AI sees an enemy if either
		// one hits a collider tagged Player.
		bool bulletCantHit = Physics.Raycast (transform.position,
		                                      Vector3.right * my_dir_float, 
		                                      out enemyHit, 
		                                      100.0f, 
		                                      maskNoEnemy);
		
		Debug.DrawRay (transform.position, 
		               Vector3.right * my_dir_float * 
		               100.0f, 
		               Color.red);

		
		bool enemyCantHit = Physics.Raycast (bulletPos,
		                                     Vector3.right * my_dir_float, 
		                                     out bulletHit, 
		                                     100.0f, 
		                                     maskNoEnemy);
		
		Debug.DrawRay (bulletPos, 
		               Vector3.right * my_dir_float * 
		               100.0f, 
		               Color.blue);
		
		bool seesEnemy = enemyHit.collider && enemyHit.transform.tag == "Player" || 
						bulletHit.collider && bulletHit.transform.tag == "Player";

		if (seesEnemy)
		{
			if (!seesPlayer)
				detectPlayer();
			
			// Approach goal: e.g. facing right at x = 0 with the player 25 away, safeDist 15 and a
			// random whole number from 0 to 3 (say 2), the goal is x = 12.
			if (enemyHit.distance > safeDist) // approach the player
			{
				nextGoal = new Vector2(transform.position.x + 
					(enemyHit.distance-safeDist + 
					UnityEngine.Random.Range(0, 4)) * my_dir_float, 0.0f);
				
				// If the upper ray stops on something nearer than the body ray's hit, the goal
				// becomes 5 units short of that object instead.
				if (enemyCantHit && bulletHit.distance < enemyHit.distance) // stands between bullet and enemy
				{ 
					nextGoal = new Vector2(bulletHit.transform.position.x - 5.0f * my_dir_float, 0.0f);
				}
					
				setTask(2);
			}
			else // stops running if the player is near
			{
				// Within safeDist the AI shoots if the upper ray reaches the player; otherwise it
				// ducks.
				if (enemyCantHit && bulletHit.transform.tag == "Player")
					setTask(1);
				else
					setTask(5);
			}
		}			
		
	}
	
	public void setTask(int tasktype) 
	{
		// Restarts the busy timer, so every task keeps the AI busy for a full responseTime from
		// its last call.
		StopCoroutine("unbusy");
		isBusy = true;
		
		switch (tasktype) 
		{
		case 1: 				StartCoroutine("shootNow");		break; // SHOOT
		case 2: 				StartCoroutine("run");			break; // RUN
		case 3: 				isRunning = false;
								anim.SetFloat("Speed", Mathf.Abs(0));
								break; // STOP RUNNING
		case 4: 				break;
		// Ducking uses the same shortened collider (height 1.9, centre 0.5 lower) as a human
		// crouch.
		case 5: 				my_collider.size = new Vector3(1.0f, 1.9f, 1.0f);
								my_collider.center = new Vector3(0.0f, -0.5f, 0.0f);
								
								anim.SetFloat("Duck", 1.0f);
								anim.SetBool("armed", true);
								break; // DUCK
		}
		StartCoroutine("unbusy");
	}
	
	private IEnumerator run() 
	{
		// With the default responseTime of 3, running starts 1 s later, unless the AI has died
		// meanwhile.
		yield return new WaitForSeconds (responseTime/3);
		if (State != 80) 
		{
			isRunning = true;
			anim.SetBool("armed", false);
			anim.SetFloat("Speed", Mathf.Abs(1));
		}
	}
	
	private IEnumerator shootNow() 
	{
		// Sets the fire flag after the delay; MovePlayer's next step uses it, so a target within
		// punch range is punched instead of shot.
		anim.SetBool("armed", true);
		yield return new WaitForSeconds (responseTime/3);
		do_fire = true;
	}
	
	private void flipEnemy()
	{
		// Turns the body between 0° and 180° about y and keeps my_dir_float in step with it.
		if(my_dir_float == -1.0f){ 
			
			if(this.rigidbody.rotation.eulerAngles.y != 0.0f)
			{
				this.rigidbody.MoveRotation(Quaternion.identity);
				my_dir_float = 1.0f; 
			}
		}
		else if(my_dir_float == 1.0f){ 
			
			if(this.rigidbody.rotation.eulerAngles.y != 180.0f)
			{
				this.rigidbody.MoveRotation(Quaternion.Euler(Vector3.up*180));
				my_dir_float = -1.0f;
			}
		}
	}
	
	private void detectPlayer()
	{
		seesPlayer = true;
		// Runs once, on first sighting, raising the rear view range from 7 to 21.
		viewfieldRWD *= 3.0f;
	}
	
	private IEnumerator waitAfterFlip() 
	{
		isBusy = true;
		yield return new WaitForSeconds (responseTime/3);
		isBusy = false;
	}
	
	private IEnumerator unbusy() 
	{
		isBusy = true;
		// Keeps isBusy true for responseTime; setTask stops and restarts this coroutine, so only
		// the latest task's timer counts.
		yield return new WaitForSeconds (responseTime);
		isBusy = false;
		StopCoroutine("unbusy");
	}
	
	private void GetControl(string _x_axis, string _y_axis, string _jump_btn, 
		string _fire_btn, string _melee_btn, string _throw_btn)
	{
		// Raw axes have no smoothing; _y_axis_flip (1 or -1) turns the vertical axis around.
		joystick.x 	= Input.GetAxisRaw(_x_axis);
		joystick.y 	= Input.GetAxisRaw(_y_axis)*_y_axis_flip;
		plInput.y = Input.GetAxisRaw(_y_axis)*_y_axis_flip;
		// Buttons only set flags to true; MovePlayer clears them, so a press read in a frame is
		// kept until the next physics step uses it.
		if (Input.GetButtonDown(_jump_btn))		do_jump 		= true;		
		if (Input.GetButton	   (_fire_btn))		do_fire 		= true;
		if (Input.GetButton    (_throw_btn))	do_throw		= true;
		if (Input.GetButtonUp  (_throw_btn))	do_throw_exit	= true;
		
	}
	
	private void CheckGround()
	{
		temp_position 	= this.transform.position + this.transform.right;
		
		// Only checks for ground when vertical speed is below 1, so the first steps of a jump
		// never count as grounded; two rays 0.4 to each side let the character stand on an edge.
		if(this.rigidbody.velocity.y < 1) {
			grounded = Physics.Raycast(this.transform.position + this.transform.right*-GROUND_CHECK_RANGE_H, Vector3.down, out hit, GROUND_CHECK_RANGE_V) ||
							Physics.Raycast(this.transform.position + this.transform.right*GROUND_CHECK_RANGE_H, Vector3.down, out hit, GROUND_CHECK_RANGE_V);
		} else 
			grounded = false;
	}
	
	
	
	/// <summary>
	/// Runs every physics step while canMove is true. Order matters: punching can clear do_fire
	/// before shooting is checked, jumping and air forces come before the vertical-stick state
	/// changes, and horizontal movement is applied last for the resulting state.
	/// </summary>
	private void MovePlayer()
	{
		// Get X-Axis joystick direction
		if (joystick.x > JOY_X_DEAD_ZONE) 		my_x_direction = 1.0f;
		else if (joystick.x < -JOY_X_DEAD_ZONE) my_x_direction = -1.0f;
		else 									my_x_direction = 0.0f;
		
		// Check for conditions to disable certain inputs
		if (State == 30 || State == 70 || State == 40) { // Cant attack while you are getting up/getting kicked/hiding
			// Getting up, being knocked down and hiding in cover block attacks and jumps.
			do_fire 	= false;
			do_jump 	= false;
			do_melee 	= false;
		}
		
		// A fire press first puts down a carried object, or else tries to punch anyone in reach;
		// shooting below happens only if no punch cleared do_fire.
		if (do_fire && Time.time > nextFire) 
		{
			if (carryObj) // When carrying something (crate), player puts it down
			{
				carryObj 	= false;
				do_fire 	= false;
				nextFire 	= Time.time + 0.3f;
				plGames.throwObject();
			}
			else  // ------------------------------ PUNCH THEN SHOOT ------------------------
			{
			/// PUNCH
				do_melee 	= false; // NEW MELEE STYLE NO LONGER USED
				
				// Every collider tagged Player, other than this one, within 1.8 units is checked;
				// more than one target can be punched in the same step.
				_close_colliders = Physics.OverlapSphere(transform.position, MELEE_RANGE);
				for (i = 0; i < _close_colliders.Length; i++) 
				{
					if (_close_colliders[i].gameObject.tag == "Player" && _close_colliders[i].gameObject != this.gameObject) 
					{
						temp_distance = transform.position.x - _close_colliders[i].transform.position.x;
						
						// Facing right (0°), only targets with a larger x are in front; the other
						// branch mirrors this for facing left.
						if (this.rigidbody.rotation.eulerAngles.y == 0) // far right
						{					
							if (temp_distance < 0) 
							{
								temp_direction 		= _close_colliders[i].transform.position - transform.position;
								// The ray starts 0.3 behind the body's centre so it reaches the
								// target; its length equals the distance to the target, and it
								// must hit some collider for the punch to land.
								my_punch_start 		= new Vector3(transform.position.x - 0.3f, transform.position.y, transform.position.z);
								
								if (Physics.Raycast(my_punch_start, temp_direction.normalized, out hit,
									Vector3.Distance(my_punch_start, _close_colliders[i].transform.position))) 
								{
									ParticleSystem tempGO_meleeFlash = Instantiate(meleeFlash, rightHand.position, 
																				Quaternion.Euler(180, 270, 0)) as ParticleSystem;
									Destroy(tempGO_meleeFlash.gameObject, 2.0f);
									
									audioSources[0].Play();
									// DEBUG
									Debug.DrawRay(my_punch_start, _close_colliders[i].transform.position-my_punch_start, Color.green, 1);
									// DEBUG
									_close_colliders[i].gameObject.GetComponent<NewPlayerControl>().GotHit();
									// After GotHit puts the target in state 70, it is pushed 16000
									// units along +x; the cooldown is then 0.3 s.
									_close_colliders[i].gameObject.rigidbody.AddForce(new Vector3(+MELEE_FORCE, 0.0f, 0.0f), ForceMode.Force);
									do_fire = false;
									anim.SetTrigger("Punching");
									nextFire = Time.time + 0.3f;
								}
							}
						} 
						else 
						{
							// Facing left: only targets with a smaller x count, and the push goes
							// along -x.
							if (temp_distance > 0) 
							{
								temp_direction 		= _close_colliders[i].transform.position - transform.position;
								my_punch_start 		= new Vector3(transform.position.x + 0.3f, transform.position.y, transform.position.z);
								
								if (Physics.Raycast(my_punch_start, temp_direction.normalized, out hit,
									Vector3.Distance(my_punch_start, _close_colliders[i].transform.position))) 
								{
									ParticleSystem tempGO_meleeFlash = Instantiate(meleeFlash, rightHand.position, 
																				Quaternion.Euler(180, 90, 0)) as ParticleSystem;
									Destroy(tempGO_meleeFlash.gameObject, 2.0f);

									audioSources[0].Play();
									// DEBUG
									Debug.DrawRay(my_punch_start, _close_colliders[i].transform.position-my_punch_start, Color.green, 1);
									// DEBUG
									_close_colliders[i].gameObject.GetComponent<NewPlayerControl>().GotHit();
									_close_colliders[i].gameObject.rigidbody.AddForce(new Vector3(-MELEE_FORCE, 0.0f, 0.0f), ForceMode.Force);
									do_fire = false;
									anim.SetTrigger("Punching");
									nextFire = Time.time + 0.3f;
								}
							}
						}
					}
				}// end punchcheck
		} // end nocarrying
		} // end do_fire
		
		// do_fire is cleared here whether or not the cooldown has passed, so a tap during cooldown
		// is dropped, while a held button sets it again each frame.
		if (do_fire && !carryObj) 
		{
        	do_fire = false;
		///// SHOOT
		    if (!do_melee && Time.time > nextFire) 
			{
				// Cooldown comes from the current gun's rate, e.g. 0.09 s for gun 2, which is
				// listed as auto-fire.
				nextFire = Time.time + guns_Firerate[actGun];
				
				// One round is used per trigger pull, however many pellets fire.
				gunRounds--;
				
				// Each pellet spawns 0.7 units back along the gun's x forward and is turned by the
				// body's rotation plus 90° yaw and a random pitch within the gun's accuracy.
				for(int c = 0; c < guns_NrBullets[actGun]; c++) {
					bulletPos = new Vector3(Gun.transform.position.x-0.7f * Gun.transform.forward.x,
						Gun.transform.position.y, 
							Gun.transform.position.z);
					
					// The bullet gets the shooter's player and team IDs and friendly-fire setting,
					// plus the gun's force, damage, speed, lifetime and line width.
					GameObject newBullet = Instantiate(Bullet, bulletPos, transform.rotation * Quaternion.Euler(UnityEngine.Random.Range(-guns_YAcc[actGun], +guns_YAcc[actGun]), 90, 0)) as GameObject;
					
					NewBullet nB = newBullet.GetComponent<NewBullet>();
					nB.playerID = PlayerID;
					nB.teamID = teamID;
					nB.friendlyFire = friendlyFire;
					nB.force 			= guns_Force[actGun];
					nB.damage 			= guns_Damage[actGun];
					nB.speed 			= guns_Speed[actGun];
					nB.lifetime 		= guns_Lifetime[actGun];
					nB.lineWidth 		= guns_LineWidth[actGun];
				}
						
				actGunSnd.Play(); 
				muzzleFlash.Emit();
				muzzleFlash.transform.rotation = Quaternion.Euler(87, 324 - transform.rotation.eulerAngles.y, 235);
				muzzleLight.enabled = true;
				
				StartCoroutine("afterShot");
				anim.SetTrigger("Shooting");
				actGunSnd.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
			}
		}
		
		///// THROW ///////
		if (do_throw) 
		{
			// Throwing needs secondary rounds, a selected throwable and a passed cooldown;
			// otherwise both throw flags are cleared.
			if (secWeapRounds > 0 && actSecWeapon != null && Time.time > nextFire) 
			{
				// Charge the power if you've not reached max
				if (throwPower < throwPowerMax)
					throwPower += throwPowerGain*Time.deltaTime;
				// IF NO THROWABLE WEAPON CREATE ONE
				if (ThrowObj == null && State != 80) {
					// The first step of a hold creates the throwable in the right hand;
					// ThrowObject later releases it.
					GameObject tempObj	= Instantiate(actSecWeapon, Gun.transform.position, Gun.transform.rotation) as GameObject;
					tempObj.transform.parent = rightHand;
					tempObj.name = "throwObj";
					ThrowObj = tempObj;
				}
				
				// On release, the throw fires 0.2 s later so the animation can play; a round is
				// used even when no power was charged.
				if (do_throw_exit) // Exit Throw
				{
					if (throwPower > 0.0f) 
					{ 
						anim.SetTrigger("Throwing");
						Invoke("ThrowObject", 0.2f);
					}
					secWeapRounds--;
					do_throw_exit 	= false;
					do_throw 		= false; 
				}
			} 
			else 
			{
				do_throw 		= false;
				do_throw_exit 	= false;
			}
		}
		
		// Jumping needs ground; in the air the vertical stick is zeroed so no cover or crouch can
		// start mid-jump.
		if (do_jump && grounded) {
			Jump();
		} else if (!grounded) {
			joystick.y = 0;				// Cant COVER when InAir
			
			// Falling gets more extra gravity than rising, which shortens the way down.
			if (this.rigidbody.velocity.y < 0.0f) {
				this.rigidbody.AddForce (Vector3.down * GRAVITY_FALL_FORCE	* Time.deltaTime,ForceMode.Acceleration);
			} else {
				this.rigidbody.AddForce (Vector3.down * GRAVITY_JUMP_COUNTER_FORCE	* Time.deltaTime,ForceMode.Acceleration);
			}
		}
		do_jump = false;
		////////////////////////
		/// Down <-> Up force
		
		if (joystick.y > JOY_Y_DEAD_ZONE) { // UP
			
			// Cover can start only from standing at z = 0, i.e. not already pushed back.
			if (transform.position.z == 0 && State == 10) {
				State = 40;
				// A fresh press sends +1 once through activImpulse; holding keeps activate at 1
				// without sending again.
				if (activate == 0) {
					activImpulse = 1;
				}
				activate = 1;
			}
			
		} else if (State == 40) {
			State = 10;
			activate = 0;
			
		}
		
		if (joystick.y < -JOY_Y_DEAD_ZONE) { // DOWN
			
			// Crouching shrinks the collider and stops horizontal motion; a fresh press sends -1
			// through activImpulse.
			if (State == 10) {
				State = 20;
				my_collider.size = new Vector3(1.0f, 1.9f, 1.0f);
				my_collider.center = new Vector3(0.0f, -0.5f, 0.0f);
				temp_velocity = this.rigidbody.velocity;
				temp_velocity.x = 0.0f;
				this.rigidbody.velocity = temp_velocity;
				
				anim.SetFloat("Duck", 1.0f);
				if (activate == 0) {
					activImpulse = -1;
				}
				activate = -1;
			}
			
		} else if (State == 20 || State == 35) { // UP
			
			RaycastHit hit;
			
			// Releasing down stands up only if nothing is within 1.5 units above; otherwise the
			// character stays crouched.
			if(Physics.Raycast(transform.position, Vector3.up, out hit, 1.5f)) {
			} else {
				State = 10;
				Model.transform.localScale = my_model_scale;
				Model.transform.localPosition = my_model_position;
				my_collider.size = my_collider_size;
				my_collider.center = my_collider_center;
				
				anim.SetFloat("Duck", 0.0f);
				activate = 0;
			}
			
			Debug.DrawRay (transform.position, Vector3.up, Color.red);
		}
		

		/// MOVE - Covering style 2d.	
		if(State == 40) { // Hide Move
			
			// In cover, speed along x is set directly while vertical speed is kept and z speed is
			// zeroed.
			this.rigidbody.velocity = new Vector3(
				my_x_direction * SPEED_COVER*Time.deltaTime,
				this.rigidbody.velocity.y,
				0.0f);
			
			// Hide gets 90 when cover began facing right (0°) and -90 when facing left (180°).
			anim.SetInteger("Hide", -Mathf.RoundToInt(my_direction.eulerAngles.y-90.0f));
			anim.SetFloat("Speed", my_x_direction);
			
		} else if (State == 10 || State == 20 || State == 35) { // Walk (standing/ducked)
			
			// Turning sets the rigidbody rotation and my_dir_float, and gives the indicator the
			// opposite world rotation.
			if (my_x_direction > 0) {
				if (this.rigidbody.rotation.eulerAngles.y != 0.0f)
				{
					this.rigidbody.MoveRotation(Quaternion.identity);
					myIndictator.rotation = Quaternion.Euler(Vector3.up*180);
					my_dir_float = 1.0f; 
				}
			} else if (my_x_direction < 0) {
				if (this.rigidbody.rotation.eulerAngles.y != 180.0f)
				{
					this.rigidbody.MoveRotation(Quaternion.Euler(Vector3.up*180));
					myIndictator.rotation = Quaternion.identity;
					my_dir_float = -1.0f;
				}
			}
			
			if (State == 10) { // Standing (free) & Jumping
				if (grounded) {
					temp_velocity = this.rigidbody.velocity;
					// On the ground, x speed is set directly each step; in the air input only adds
					// acceleration.
					temp_velocity.x = my_x_direction 		* SPEED_WALK*Time.deltaTime;
					this.rigidbody.velocity = temp_velocity;
					if (PlayerID != 0)
						anim.SetFloat("Speed", Mathf.Abs(my_x_direction));
					anim.SetBool("Grounded", true);
				} else { // AIR
					this.rigidbody.AddForce(new Vector3(my_x_direction 	* SPEED_AIR*Time.deltaTime,0,0), 
						ForceMode.Acceleration);
					anim.SetBool("Grounded", false);
					anim.SetTrigger("falling");
				}
			} else if (State == 20) { // Crouched & Roll
				// A crouched stick push past the roll dead zone starts a roll; between 0.4 and 0.6
				// the character stays crouched.
				if (my_x_direction != 0.0f) {
					if (joystick.x > JOY_X_ROLL_DEAD_ZONE || joystick.x < -JOY_X_ROLL_DEAD_ZONE) {
					State = 30; // 30 = == ROLLING!
					}
				} 
			}
			
			anim.SetInteger("Scripted", 0);
			anim.SetInteger("Hide", 0);
			
		} else if (State == 30) { // Rolling
			// The roll keeps the stick direction read this step, so releasing the stick mid-roll
			// stops the horizontal motion.
			this.rigidbody.velocity = new Vector3(
				my_x_direction*SPEED_ROLL*Time.deltaTime,
				this.rigidbody.velocity.y,
				0.0f);
			
			activate = 0;
			
			anim.SetInteger("Hide", 0);
			anim.SetFloat("Speed", 1.0f);
		}		
	}
	
	private void ThrowObject() 
	{
		// Releases the held throwable: it leaves the hand, becomes solid and physical, and goes
		// out at throwPower/4 forward, e.g. 25 at full charge of 100, with 3 upward.
		if (ThrowObj != null)
		{
			if (State != 80)
			{
				ThrowObj.SendMessage("setKillerID", teamID, SendMessageOptions.DontRequireReceiver);
			}
			ThrowObj.transform.parent = null;
			ThrowObj.collider.isTrigger = false;
			ThrowObj.rigidbody.isKinematic = false;
			ThrowObj.rigidbody.velocity = new Vector2(throwPower/4 * Gun.transform.forward.x, 3);
			ThrowObj = null;
			
			throwPower = 0.0f;
			nextFire = Time.time + 0.3f;
		}
	}
	
	private void Jump() 
	{
		anim.SetTrigger("Jumping");
		temp_velocity = this.rigidbody.velocity;
		// Adds to the current vertical speed rather than replacing it.
		temp_velocity.y += JUMP_FORCE;
		this.rigidbody.velocity = temp_velocity;
	}
	
	private void GetUp() 
	{
		// Ends a roll or knockdown: on the ground it ends crouched (state 20) and at rest; in the
		// air it stays in 35 until a later stand-up.
		State = 35;
		anim.SetFloat("Speed", 0.0f);
		
		if (grounded) {
			State = 20;
			this.rigidbody.velocity = Vector3.zero;
		}	
	}
	
	public void damageObject(float[] shootParams) 
	{
		// shootParams[1] is the killer ID, [2] the damage, [3] the push direction and [4] the
		// hit's world height; the height is stored relative to this body for the ragdoll impulse.
		if (vincible) {
			audioSources[0].Play();
			health -= shootParams[2];
			killBulletDir = Mathf.RoundToInt(shootParams[3]);
			yHitPos = shootParams[4] - transform.position.y;
			
			// Default health 1.0 dies to one 22-damage bullet; after a +22 pickup (23) one bullet
			// leaves 1.0. Health is reset before Kill so the next life starts full.
			if (health <= 0 && State != 80) { 
				health = initHealth;
				Kill(Mathf.RoundToInt(shootParams[1]));
			}
		}
	}
	
	public void Kill(int killerID=0)
	{
		// Ignored once dead, so repeated hits or falls don't count more deaths.
		if (State != 80) {
			if (plGames != null) {
				// A killer ID of 0 or less, or this player's own ID, counts as a suicide for the
				// spawn talk; the killer's GameObject is found by the name "Player" plus its ID.
				plGames.setDeath(killerID);
				//for the Talk 
				lastKillBySuicide = (killerID > 0) && (killerID != PlayerID) ? false : true;
				if(GameObject.Find("Player"+killerID) != null)
					GameObject.Find("Player"+killerID).SendMessage("youKilledMe", SendMessageOptions.DontRequireReceiver);
			}
			
			// A held throwable is released before the weapons are reset.
			if (ThrowObj != null) { ThrowObject(); }
			
			do_throw_exit 	= false;
			do_throw 		= false;
			
			// Death resets to the pistol and clears secondary weapons; setting State 80 then
			// starts SpawnCorpse.
			addGun (0);
			addSecWeap(-1);
			State 			= 80;
		}
	}
	
	public void GotHit()
	{
		// Knocked down; leaving state 70 is handled by the GetUp call from the state setter.
		State = 70;
		anim.SetInteger("Scripted", 1);
		isRunning 		= false;
	}
	
	private void SetSpawnPos() 
	{
		// Uses the first spawn point unless random positions are listed; a chosen point's x is
		// scaled by 0.9–1.1, so the spread grows with distance from x = 0.
		transform.position = my_spawn;
		if (random_positions.Count > 0) {
			transform.position = random_positions[UnityEngine.Random.Range(0, random_positions.Count)];
			transform.position = new Vector3(
				transform.position.x*UnityEngine.Random.Range(0.9f, 1.1f),
				transform.position.y,
				transform.position.z);
		}
		
		Light attackLight = Instantiate(spawnLight, transform.position, transform.rotation) as Light;
		attackLight.color = myColor;
	}
	 private void Respawn() 
	{
		// State 0 runs the full spawn reset and reactivates the GameObject.
		State = 0;
		anim.SetBool("armed", true);
	}
	
	private void vincibleAfterSpawn() 
	{
		vincible = true;
	}
	
	IEnumerator SpawnCorpse() 
	{	
		// A carried object is dropped before the body is swapped for a ragdoll.
		if(carryObj){
			plGames.loseObj(); 
		}
		
		// Waits one physics step before spawning the corpse.
		yield return new WaitForFixedUpdate();
		
		temp_gameobject = Instantiate(Corpse,
				transform.position + my_model_position,
				Model.transform.rotation) as GameObject;
		
		if(PlayerID == 0)
		{
			// AI corpses and all their children go on layer 11.
			temp_gameobject.layer = 11;
			foreach(Transform trans in temp_gameobject.GetComponentsInChildren<Transform>(true))
			{
				trans.gameObject.layer = 11;
			}
		}
		
		temp_gameobject.transform.localScale = my_model_scale;
		
		int gameoverInt = gameOver ? 1 : 0;
		// Sends player ID, game-over flag and the sound volume as a whole number of tenths to the
		// corpse.
		int[] ragdollData = {PlayerID, gameoverInt, Mathf.RoundToInt(mySndVol * 10)};
		temp_gameobject.SendMessage("getSound", ragdollData, SendMessageOptions.DontRequireReceiver);

		if (myMaterial!=null)
			temp_gameobject.transform.FindChild("AdultMaleLowPoly").GetComponent<SkinnedMeshRenderer>().renderer.material.mainTexture = myMaterial;
		
		temp_gameobject.transform.FindChild("Fedora").FindChild("Hat_default").GetComponent<MeshRenderer>().renderer.material.color = fedoraColor;
		
		Transform corpseSpine = temp_gameobject.transform.FindChild("Armature").FindChild("mixamorig_Hips").FindChild("mixamorig_Spine").FindChild("mixamorig_Spine1");
		// The ragdoll spine takes the body's current linear and angular velocity so the fall
		// continues its motion.
		corpseSpine.rigidbody.velocity = this.rigidbody.velocity;
		corpseSpine.rigidbody.angularVelocity = this.rigidbody.angularVelocity;
		
		// e.g. killBulletDir 1 and a body hit gives an impulse of (50, 15, 0), applied at the
		// body's position to both chosen bones.
		Vector3 impactForce = new Vector3(100 * killBulletDir, 30, 0);
		Vector3 impactPos 	= new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		Transform ragdTarget, ragdTarget2;
		float impactFact = 0.5f;
		
		Transform hips 		= temp_gameobject.transform.FindChild("Armature").FindChild("mixamorig_Hips");
		hips.SendMessage("setVolume", mySndVol, SendMessageOptions.DontRequireReceiver);
		if(gameOver)
			hips.SendMessage("gameOver", SendMessageOptions.DontRequireReceiver);
			
		// Relative hit height picks the bones: below the origin hits the leg, above 0.8 the head
		// (one bone pushed twice), anything else the spine and leg.
		if (yHitPos < 0.0f)  // foot hit
		{
			impactFact 	 = 0.3f;
			ragdTarget 	 = hips.FindChild("mixamorig_LeftUpLeg");
			ragdTarget2 = hips.FindChild("mixamorig_LeftUpLeg").FindChild("mixamorig_LeftLeg");
		}
		else if (yHitPos > 0.8f) // head hit
		{
			impactFact 	 = 0.2f;
			ragdTarget 	 = hips.FindChild("mixamorig_Spine").FindChild("mixamorig_Spine1").FindChild("mixamorig_Spine2").FindChild("mixamorig_Neck").FindChild("mixamorig_Head");
			ragdTarget2 = hips.FindChild("mixamorig_Spine").FindChild("mixamorig_Spine1").FindChild("mixamorig_Spine2").FindChild("mixamorig_Neck").FindChild("mixamorig_Head");
		}
		else // body - base hit
		{
			impactFact 	 = 0.5f;
			ragdTarget 	 = hips.FindChild("mixamorig_Spine").FindChild("mixamorig_Spine1");
			ragdTarget2 = hips.FindChild("mixamorig_LeftUpLeg");
		}
			
		
		ragdTarget.rigidbody.AddForceAtPosition(impactForce*impactFact, impactPos, ForceMode.Impulse);	
		ragdTarget2.rigidbody.AddForceAtPosition(impactForce*impactFact, impactPos, ForceMode.Impulse);
		
		if (mainCam != null)
			mainCam.SendMessage("setNewObject", temp_gameobject.transform.FindChild("Armature").FindChild("mixamorig_Hips"), SendMessageOptions.DontRequireReceiver);
		
		// After one more physics step, human players in multiplayer are scheduled to move at 1.5
		// s, respawn at 2 s and become hittable after 2 s plus antiSpawnKill.
		yield return new WaitForFixedUpdate();
		
		// In single player a human death ends the game; AI characters and game-over deaths destroy
		// this object instead.
		if (PlayerID != 0 && ! gameOver) {
			if(ismultiplayGame)
			{
				Invoke("SetSpawnPos", 1.5f);
				Invoke("Respawn", 2.0f);
				Invoke("vincibleAfterSpawn", 2.0f + antiSpawnKill);
			}
			else 
				GameObject.Find("_MainScript1P").GetComponent<MainGame1P>().gameOver();
		} else 
			Destroy(transform.gameObject);
		
		// The live body is turned off and made invincible until the scheduled calls bring it back.
		vincible = false;
		gameObject.SetActive(false);
		muzzleLight.enabled = false;
		
		yield return 0;
	}
	
	IEnumerator afterShot()
	{
		// The muzzle light is on for 0.05 s; 0.3 s after that an empty gun goes back to the
		// pistol.
		yield return new WaitForSeconds (0.05f);
		muzzleLight.enabled = false;
		yield return new WaitForSeconds (0.3f);
		if (gunRounds == 0) {
			addGun (0);
		}
	}
	
	IEnumerator afterSpawn()
	{
		// The indicator is shown on spawn only in free-for-all multiplayer games.
		if (!isTeamGame && ismultiplayGame) {
			myIndictator.gameObject.SetActive(true);
			if (playSpawnSnd)
				audioSources[3].Play();
		}
		
		// spin the indicator
		for (f=0.0f; f<1.0f; f += Time.fixedDeltaTime*0.5f) 
		{
			// f grows by half the fixed step each physics step, so the spin takes about 2 s and
			// SmoothStep eases it through 1080°, three full turns.
			myIndictator.rotation = Quaternion.Euler(Vector3.up*Mathf.SmoothStep(0, 1080, f));
			yield return new WaitForFixedUpdate();
		}

		rotatio = Vector3.zero;
		yield return 0;
	}
	
	void OnTriggerStay(Collider col) 
	{
		// Triggers belonging to this character are ignored; the cover or crouch impulse goes to
		// the first other trigger touched.
		if (col.transform.IsChildOf (transform)) {
			return;
		}
		if (activImpulse != 0) {
			col.transform.SendMessage("activMsg", activImpulse, SendMessageOptions.DontRequireReceiver);
			activImpulse = 0;
		}
	}
	
	public void addWeapon(int[] options) 
	{
		// options[0] picks gun, secondary weapon or item, options[1] the ID and options[2] the
		// rounds, which are set after the weapon is equipped.
		switch (options[0]) 
		{
			case 0: addGun(options[1]); 		gunRounds = options[2]; 		break;
			case 1: addSecWeap(options[1]);		secWeapRounds = options[2];		break;
			case 2: addObj(options[1]);										break;
		}
	}
	
	private void addSecWeap(int weaponID) 
	{
		// -1 clears secondary rounds and the throwable.
		if (weaponID == -1) {
			secWeapRounds = 0;
			actSecWeapon  = null;
		}
		else {
			actSecWeapon 	= secWeapons[weaponID];
		}
	}
	
	private void addGun(int gunID) 
	{
		// destroy older weapon
		if (actGunObj != null) {
			Destroy(actGunObj);
		}
		// Any earlier spawned gun is destroyed first; gun 0 reuses the Gun pivot while other IDs
		// clone a prefab at the pistol's pose and hide the pistol.
		actGun 					= gunID;
		GameObject tempWeaponCreate;
		
		if (gunID == 0) { // pistol
			Gun.SetActive(true); 
			tempWeaponCreate 	= Gun;
			anim.SetBool("armed_rifle", false);
		} else {
			Gun.SetActive(false);
			// spawn new weapon
			tempWeaponCreate = Instantiate(ExtraGuns[gunID], 
			                               Gun.transform.position, 
			                               Gun.transform.rotation) as GameObject;
			tempWeaponCreate.transform.parent = Gun.transform.parent;
			tempWeaponCreate.transform.localScale = Gun.transform.localScale;
			tempWeaponCreate.name = "newGun";
			actGunObj = tempWeaponCreate;
			
			// Rifles use a different arm animation and a fixed local rotation in the hand.
			anim.SetBool("armed_rifle", guns_Rifle[actGun]);
			if (guns_Rifle[actGun]) {
				tempWeaponCreate.transform.localRotation = Quaternion.Euler(0, 283, 304);
			}
		}
		// The gun sound comes from the held gun's own AudioSource and is set to the game volume.
		actGunSnd 				= tempWeaponCreate.audio;
		actGunSnd.rolloffMode 	= AudioRolloffMode.Linear;
		actGunSnd.volume		= mySndVol;

		// For human players the muzzle flash and light come from the held gun's ExtraGun
		// component, so the pistol pivot needs one too.
		if (PlayerID != 0) {
			muzzleFlash 	= tempWeaponCreate.GetComponent<ExtraGun>().muzzleFlash;
			muzzleLight 	= tempWeaponCreate.GetComponent<ExtraGun>().muzzleLight;
		}
	}
	
	private void addObj(int objID) 
	{
		switch (objID) 
		{
		// Item 0 adds 22 health; other item IDs do nothing.
		case 0:	health += 22;	break;
		}
	}

	public void changePos(Vector3 newPos)
	{
		// Moves only in x and y and keeps the current z, so a character in cover stays pushed
		// back.
		transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
	}
}
