using UnityEngine;

/// <summary>
/// Teleports a player to warpGoal in x and y, keeping its depth.
/// </summary>
public class Warp : MonoBehaviour {
	
	public Vector2 warpGoal;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.transform.tag == "Player") {
			col.transform.position = new Vector3(warpGoal.x, warpGoal.y, col.transform.position.z);
		}
	}
}
