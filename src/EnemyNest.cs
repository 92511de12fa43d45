/*
 * Spawns the enemy prefab as a child on a repeating randomised timer while fewer than maxEnemies
 * children exist.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class EnemyNest : MonoBehaviour {

 public Transform enemy;
 public int maxEnemies = 1;
 public float respawnTime = 5.0f;

 void Start () {
  StartCoroutine("trySpawn");	
 }
 void Update () {
	
 }
 IEnumerator trySpawn() {
  if( transform.childCount < maxEnemies ) {
   spawnEnemy();
  }

  // Integer Random.Range(-3,3) gives -3 to 2, so respawnTime 5 waits 2 to 7 seconds.
  yield return new WaitForSeconds(Random.Range(-3,3)+respawnTime);
  StartCoroutine("trySpawn");
 }
 private void spawnEnemy() {
  Transform tc = Instantiate(enemy, transform.position, transform.rotation) as Transform;
  tc.GetComponent<NewPlayerControl>().PlayerID = 0;
  tc.parent = transform;
 }
}
