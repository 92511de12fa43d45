/*
 * Picks a voice set by player ID and plays random lines for game events. Start scales globVol to
 * 80% and copies the P1–P4 arrays that match the ID into the act arrays; any other ID keeps
 * whatever act arrays were assigned. playTalk builds a clip list for the action and, by chance,
 * plays one clip after a random delay.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class PlayerTalk : MonoBehaviour
{
    public int playerID;
	public bool voicesOn;
	public AudioClip[] sndSpawn_P1, sndSpawn_P2, sndSpawn_P3, sndSpawn_P4;
	public AudioClip[] sndSpawnSuic_P1, sndSpawnSuic_P2, sndSpawnSuic_P3, sndSpawnSuic_P4;
	public AudioClip[] sndFrag_P1, sndFrag_P2, sndFrag_P3, sndFrag_P4;
	public AudioClip[] sndWin_P1, sndWin_P2, sndWin_P3, sndWin_P4;
	public AudioClip[] actSndSpawn, actSndSpawnSuic, actSndFrag, actSndWin;
	private List<AudioClip> actSndArray;
	public float globVol;
    
    void Start()
    {
        NewPlayerControl plCtrl = transform.GetComponent<NewPlayerControl>();
        playerID = plCtrl.PlayerID;

		globVol *= 0.8f;
		setupSounds();
	}

	void Update () {
	}

	// setup the soundlibrary for the respective channel according to the players id
	void setupSounds(){
		switch (playerID) {
			case 1: actSndSpawn = sndSpawn_P1; actSndSpawnSuic = sndSpawnSuic_P1; actSndFrag = sndFrag_P1; actSndWin = sndWin_P1; break;
			case 2: actSndSpawn = sndSpawn_P2; actSndSpawnSuic = sndSpawnSuic_P2; actSndFrag = sndFrag_P2; actSndWin = sndWin_P2; break;
			case 3: actSndSpawn = sndSpawn_P3; actSndSpawnSuic = sndSpawnSuic_P3; actSndFrag = sndFrag_P3; actSndWin = sndWin_P3; break;
			case 4: actSndSpawn = sndSpawn_P4; actSndSpawnSuic = sndSpawnSuic_P4; actSndFrag = sndFrag_P4; actSndWin = sndWin_P4; break;
		}
	}

	// To play a certain action-related sound
    public void playTalk(string action, float minDelay = 0f, float maxDelay = 1.5f)
    {
		// Random.Range(0,100) gives 0–99, so 20 means the values 0–19, a 20% chance; win always
		// plays and laugh has 35%.
		int soundPercantage = 20; // chance in percent that the sound is played
		// An unknown action keeps the previous list.
		switch (action) {
			case "spawn": actSndArray = actSndSpawn.ToList(); break;
			case "spawnAfterSuicide": actSndArray = actSndSpawnSuic.ToList(); break;
			// Union drops any clip present in both arrays.
			case "frag": actSndArray = actSndFrag.Union(actSndWin).ToList (); break;
			case "win": actSndArray = actSndWin.ToList();
						soundPercantage = 100;
						break;
			case "laugh": actSndArray = actSndWin.ToList();
						soundPercantage = 35;
						break;
		}
		
		// Integer Range excludes the maximum, so the index is 0..Count-1.
		int sndCode = UnityEngine.Random.Range(0, actSndArray.Count);
		
		// The clip is only swapped when the source is idle, so a line in progress is not cut off.
		if (!audio.isPlaying) audio.clip = actSndArray[sndCode];
		audio.volume = globVol;
		
		float delay = UnityEngine.Random.Range(minDelay, maxDelay);
		
		if(UnityEngine.Random.Range (0, 100) < soundPercantage && !audio.isPlaying && voicesOn) { // play ?
			StartCoroutine("playNow", delay);
		}
	}

	// Coroutine to start the sound with a certain delay
	IEnumerator playNow(float delay){
		yield return new WaitForSeconds (delay);
		// Checked again because another line may have started during the delay.
		if (!audio.isPlaying) {
			audio.volume = globVol;
			audio.Play ();
		}
	}

	// Method to be called by other classes
	public void youKilledMe(){
		playTalk ("frag", 0f, 1.5f);
	}
}
