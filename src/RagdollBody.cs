/*
 * Plays a voice clip on request. data[0] selects clip set 1 to 4, and any other value uses set 4;
 * data[1] equal to 1 lowers the pitch to 0.7, and data[2]/10 scales the volume. Each call creates
 * a new child AudioPlayer object; an empty set falls back to the object's own AudioSource, which
 * stopScream halts.
 */
using UnityEngine;

public class RagdollBody : MonoBehaviour {
	
	
	
	public AudioClip[] audioClips_P1;
	public AudioClip[] audioClips_P2;
	public AudioClip[] audioClips_P3;
	public AudioClip[] audioClips_P4;

	private AudioSource audioSource;
	private AudioClip[] actClipArray;
	
	private void playSound(int[] data) {
   
   		float useFactor;
		// Integer data divided by 10f, e.g. data[2] 10 gives a factor of 1.0 and a final volume of
		// 0.7.
		useFactor = data[2] / 10f;
		
	    switch(data[0]) {
        case 1:  
        	actClipArray = audioClips_P1;  
        	break;
        case 2:  
        	actClipArray = audioClips_P2;
        	break;
        case 3:  
        	actClipArray = audioClips_P3;
        	break;
        case 4:  
        	actClipArray = audioClips_P4;
        	break;
        default: 
        	actClipArray = audioClips_P4; 
        	break;
    	}
        
        if (actClipArray.Length > 0) {
	        // The int Random.Range excludes the upper bound, so any index into the set can be
	        // chosen.
	        int clipSelect = Random.Range(0,actClipArray.Length);
			
			audioSource = new AudioSource();
			
			GameObject newPlayer = new GameObject("AudioPlayer");
			newPlayer.transform.parent = gameObject.transform;
			newPlayer.transform.position = transform.position;
			audioSource = newPlayer.AddComponent("AudioSource") as AudioSource;
			audioSource.clip = actClipArray[clipSelect];
			audioSource.rolloffMode = AudioRolloffMode.Linear;
			audioSource.volume = 0.7f * useFactor;
			
			if (data[1] == 1) {
				audioSource.pitch = 0.7f;
			}
			
			audioSource.Play();
		
		} else {
			audio.Play();
		}
    }
    
	void Update () {
		
	}
	
	public void getSound(int[] data) {
   		playSound(data);
	}
	
	public void stopScream() {
		
		if (audio.isPlaying) {
			audio.Stop();
		}
	}
}
