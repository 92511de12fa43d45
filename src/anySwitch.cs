/*
 * A switch that sends "switchOn" with optionalFloat to every receiver. It fires through activMsg
 * with a positive input or, when activByKeyUP is off, whenever a player stands in its trigger.
 * isBusy then blocks it for idleTime seconds, and the sound volume is scaled by the global
 * setting.
 */
using UnityEngine;
using System.Collections;

public class anySwitch : MonoBehaviour {
	public GameObject[] receivers;
	public float optionalFloat;
	public bool activByKeyUP = true;
	public float idleTime = 0.5f;
	private bool isBusy;

	void Start () 
	{
		if (GameObject.Find("_MainScript") != null){
			audio.volume *= GameObject.Find ("_MainScript").GetComponent<MainGame>().volSnd;
		}		
		if (GameObject.Find("_MainScript1P") != null){
			audio.volume *= GameObject.Find ("_MainScript1P").GetComponent<MainGame1P>().volSnd;
		}
	}

    void Update() {
    }

	public void activMsg(int horizInput){
		if (horizInput > 0 && activByKeyUP && !isBusy){
			audio.Play ();
			activateSwitch();
			StartCoroutine("pauseTouch");
		}
	}
    void OnTriggerStay(Collider col) {
        if (col.tag == "Player") {
			int idle = col.transform.GetComponent<NewPlayerControl>().activate;
			if (!isBusy && !activByKeyUP){
				activateSwitch();
			}
        }
    }
	public void activateSwitch(){
		isBusy = true;
        foreach (GameObject recObj in receivers) {
            recObj.SendMessage("switchOn", optionalFloat,SendMessageOptions.DontRequireReceiver);
        }
		// pauseTouch clears isBusy after idleTime; until then, further triggers are ignored.
		StartCoroutine("pauseTouch");
	}
	public IEnumerator pauseTouch() {
        yield return new WaitForSeconds(idleTime);
		isBusy = false;
	}
}
