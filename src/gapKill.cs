/*
 * Runs a kill zone: players are killed, ragdoll hips report the fall, and everything else, players
 * included, gets damageObject with -1 at index 2.
 */
using UnityEngine;

public class gapKill : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
		if (col.tag == "Player"){
			col.gameObject.GetComponent<NewPlayerControl>().Kill(0);
		}
		if (col.name == "mixamorig_Hips"){
			col.transform.GetComponent<Ragdoll>().gapKillSender();
		}else{
			float[] tempShootParams = { 0, 0, -1, 0, 0 };
			col.transform.SendMessage("damageObject", tempShootParams, SendMessageOptions.DontRequireReceiver);
		}
    }
}
