/*
 * Drives one enemy: Start rolls its type from a percentage row chosen by level and copies that
 * type's stats, material and sounds, then Update looks along its facing for the player. A sighting
 * sends it running to within safeDist plus a random margin, after which it arms. The isBusy and
 * isRunning flags shared by setTask and its coroutines block new decisions until the run ends and
 * unbusy clears isBusy. Hurt lowers health, and Kill starts a removal two seconds later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Enemy : MonoBehaviour 
{
 public Animator anim;
 public Animator animArms;
 public int level;
 public bool canOpenDoors;
 /// <summary>
 /// Indexed by the rolled type index 0 to 5, so it needs an entry for every type the table can
 /// pick.
 /// </summary>
 public Material[] enemyMats;

 private float nextFire;
  
 private Vector2 direction;
 [HideInInspector] public bool killed = false;
 public bool isBusy = false;
 private bool isRunning = false;
 private bool seesPlayer = false;
 private Vector2 nextGoal;
 
 /// <summary>
 /// Hurt plays clip 0 and Kill plays clip 1, so at least two clips are needed.
 /// </summary>
 public AudioClip[] audioClips;
 private AudioSource[] audioSources;

 public Rigidbody2D projectile;

 public float speed = 1.0f;
 public int viewfieldRWD = 10;
 public float health = 1.0f;
 public float responseTime = 3.0f;
 public float safeDist = 5.0f;
 public float shootDist = 0.5f;
 public int points = 1;
 public float fireRate = 1.0f;

 /// <summary>
 /// Per-type stats, indexed by the rolled type index 0 to 5 and not by the inspector level.
 /// </summary>
 private int[] enArrSpeed = {5,7,7,9,12,15};
 private int[] enArrViewfieldRWD = {5,10,15,20,25,40};
 private int[] enArrHealth = {1,1,1,23,23,23};
 private float[] enArrResponseTime = {2.0f,1.5f,1.5f,1.0f,1.0f,0.5f};
 private int[] enArrSafeDist = {5,7,10,12,15,20};
 private float[] enArrShootDist = {0.5f,0.5f,0.8f,1.2f,1.5f,2.0f};
 private int[] enArrPoints = {1,5,10,20,30,50};
 private bool[] enArrCanOpenDoors = {false,false,false,true,true,true};

 public bool lookToRight = true;

 /// <summary>
 /// Rows are picked by the inspector level (0 to 15); the columns are the chances, in percent, of
 /// each of the six enemy types.
 /// </summary>
 private int[,] maEnemyPerc = new int[,] {
  { 100,0,0,0,0,0 },  // 0 1
  { 100,0,0,0,0,0 },  // 50 1
  { 70,30,0,0,0,0 },  // 100 2
  { 15,80,5,0,0,0 },  // 150 3
  { 0,60,40,0,0,0 },  // 200 4
  { 0,40,55,5,0,0 },  // 250 5
  { 0,20,60,20,0,0 }, // 300 6
  { 0,10,50,40,0,0 }, // 350 7
  { 0,5,40,55,0,0 },  // 400 8
  { 0,0,20,75,5,0 },  // 450 9
  { 0,0,5,90,10,0 },  // 500 10
  { 0,0,0,70,30,0 },  // 525 11
  { 5,0,0,50,45,0 },  // 550 12
  { 0,0,0,0,100,0 },  // 600 13
  { 0,0,0,0,80,20 },  // 650 14
  { 0,0,0,0,0,100 },  // 675 15 
 };

 private int bulletSpeed = 20;


 void Start () {
  // Cumulative roll: with level 2 (70,30,...) and rp 85, the sum is 70 after column 0 and 100
  // after column 1, so maTmp ends at 2 and the type is 1.
  int rp = Random.Range(1, 101);
  int sum = 0;
  int maTmp = 0;

  while(sum < rp) {
   // Falls back to type 0 if the row runs out before the sum reaches rp.
   if(maTmp >= maEnemyPerc.GetLength(1)) {
    maTmp = 0;
    sum = 101;
   }
   sum += maEnemyPerc[level,maTmp];
   maTmp++;
  }

  // rp is at least 1, so the loop always runs and this never applies.
  if(maTmp == 0) {
   maTmp = 1;
  }
  // From here on, level holds the type index and no longer the table row.
  level = maTmp-1;

  colorCoat();

  speed = enArrSpeed[level];
  viewfieldRWD = enArrViewfieldRWD[level];
  health = enArrHealth[level];
  responseTime = enArrResponseTime[level];
  safeDist = enArrSafeDist[level];
  shootDist = enArrShootDist[level];
  points = enArrPoints[level];
  canOpenDoors = enArrCanOpenDoors[level];
  fireRate = 2.0f;

  audioSources = new AudioSource[audioClips.Length]; // get audio array

  for (int i = 0; i < audioClips.Length; i++)
  {
   GameObject pGameobject = new GameObject("AudioPlayer");
   pGameobject.transform.parent = gameObject.transform;
   pGameobject.transform.position = gameObject.transform.position;

   audioSources[i] = pGameobject.AddComponent("AudioSource") as AudioSource; 
   audioSources[i].clip = audioClips[i];

   pGameobject.transform.position = transform.position; 
   audioSources[i].rolloffMode = AudioRolloffMode.Linear;
  }

  anim.SetBool("alive", true);
  animArms.SetBool("alive", true);
  animArms.SetBool("armed", false);

  // direction is assigned after Flip, so Flip's multiply of the still-zero vector has no effect; a
  // left-facing enemy ends with lookToRight false, a mirrored scale and direction (-1,0).
  float dirSpeed = lookToRight ? 1.0f : -1.0f;

  if(!lookToRight) { 
   lookToRight = !lookToRight;
   Flip(); 
  }

  direction = new Vector2(dirSpeed,0.0f);
 }
 void Update () {
  if(!killed) {
   if(!isBusy && !isRunning) {
    calcDistanceFWD();

    // A hit on the Player layer along this ray turns the enemy around and pauses it for a third of
    // responseTime.
    RaycastHit2D wallFwd = Physics2D.Raycast(transform.position, direction, -viewfieldRWD, 1 << LayerMask.NameToLayer("Player") );
    if( wallFwd ) {
     Flip();
     StartCoroutine("waitAfterFlip");
    }
   }

   if(isRunning) {
    // running:
    transform.position += transform.right * direction.x * speed * Time.deltaTime;

    // direction.x only ever holds 1 or -1; e.g. running right toward goal x 10, the first frame
    // past 10 stops the run and arms.
    if( (transform.position.x < nextGoal.x && direction.x == -1) || (transform.position.x > nextGoal.x && direction.x == 1) ) {
     // arrived at goal
     isRunning = false;
     anim.SetFloat("Speed",Mathf.Abs(0));
     animArms.SetFloat("Speed",Mathf.Abs(0));

     setTask(1); // shootNow
    }
   }
  }
 }
 /// <summary>
 /// Restarting unbusy keeps isBusy true for a full responseTime after each new task; task values
 /// other than 1 to 3 only set busy.
 /// </summary>
 public void setTask(int tasktype) { 
  StopCoroutine("unbusy");
  isBusy = true;

  switch(tasktype) {
   case 1: { // shootNow
    StartCoroutine("shootNow");

   } break;
   case 2: { // run
    StartCoroutine("run");
   } break;  
   case 3: { // stop
    isRunning = false;
    anim.SetFloat("Speed",Mathf.Abs(0));
    animArms.SetFloat("Speed",Mathf.Abs(0));
   } break;  
  }

  StartCoroutine("unbusy");

 }
 IEnumerator run() {
  yield return new WaitForSeconds(responseTime/3);
  if(!killed) {
   isRunning = true;
   animArms.SetBool("armed", false);
   anim.SetFloat("Speed", Mathf.Abs(1));
   animArms.SetFloat("Speed", Mathf.Abs(1));
  }
 }
 IEnumerator shootNow() { // shoot Now
  animArms.SetBool("armed", true);
  yield return new WaitForSeconds(1);
 }
 IEnumerator waitAfterFlip() {
  isBusy = true;
  // While isBusy is set, Update neither scans nor flips, so the enemy can't flip back and forth
  // every frame.
  yield return new WaitForSeconds(responseTime/3);
  isBusy = false;
  calcDistanceFWD();
 }

 IEnumerator unbusy() {
  isBusy = true;
  yield return new WaitForSeconds(responseTime);
  isBusy = false;
  StopCoroutine("unbusy");
 }

 private void calcDistanceFWD() {
  RaycastHit2D playerFWD = Physics2D.Raycast(transform.position, direction, 100.0f, 1 << LayerMask.NameToLayer("Player") );
  if( playerFWD ) {
   // The first sighting triples viewfieldRWD, the ray length Update uses for flipping.
   if(!seesPlayer) {
    detectPlayer();
   }

   if( playerFWD.distance > safeDist ) {
    // Integer Random.Range(0,4) adds 0 to 3 units; e.g. distance 12, safeDist 7 and roll 2 give a
    // goal 7 units ahead.
    nextGoal = new Vector2( transform.position.x + ( playerFWD.distance-safeDist+Random.Range(0,4) )*direction.x ,0 );

    setTask(2); // run
   } else {
    setTask(1); // shootNow
   }
  }
 }

 private void Flip(){
  rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
  lookToRight = !lookToRight;
  direction *= -1;
  Vector3 theScale = transform.localScale;
  theScale.x *= -1;
  transform.localScale = theScale;
 }
 public void Hurt(float damage){
  health -= damage;
  audioSources[0].Play();
  if(health <= 0) {
   Kill ();
  }
 }
 public void Kill() {
  killed = true;
  audioSources[1].Play();
  animArms.SetBool("armed", true);
  anim.SetBool("Squashed", true);

  StartCoroutine("eraseEnemy");
 }
 IEnumerator eraseEnemy() {
  gameObject.layer = 9; // make Corpse
  yield return new WaitForSeconds(2);

  Destroy(gameObject);
 }

 public void detectPlayer() {
  seesPlayer = true;
  viewfieldRWD *= 3;
 }

 private void colorCoat() {
  SpriteRenderer[] FileArr = gameObject.GetComponentsInChildren<SpriteRenderer>();

  foreach (SpriteRenderer testItem in FileArr) {
   // Only child sprites tagged Coat take the type's material.
   if(testItem.tag == "Coat") {
    testItem.material = enemyMats[level];
   }
  }
 }
}
