/*
 * Runs a destructible box that loses health to hits. When the health runs out it turns grey, stops
 * colliding, sends "remoteMsg" to its receiver and switches its wires to the off material. Start
 * builds the wire as a chain of line segments from the box through each child of "Wire" to the
 * receiver.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fusebox : MonoBehaviour {
	public MeshRenderer bodyMesh;
	public MeshRenderer tubeMesh;
	public MeshRenderer led1;
	public MeshRenderer led2;
    public Material wireMat;
    public Material wireOffMat;
	public Transform receiver;
	public float health = 10f;
	private List<LineRenderer> allLR = new List<LineRenderer>();

	// Use this for initialization
	void Start () {
		if (receiver != null){
			int i = 0;
			Vector3 lineStart = transform.position;
			// Each child's segment runs back to the previous point, starting at the box, and the
			// child's marker mesh is hidden.
			foreach (Transform child in transform.Find("Wire")) {
				LineRenderer cLR = child.GetComponent<LineRenderer>();
				allLR.Add(cLR);
				cLR.SetPosition(0, child.position);
				cLR.SetPosition(1, lineStart);
				lineStart = child.position;
				child.GetComponent<MeshRenderer>().enabled = false;
				i++;
			}
			// The Wire object's own LineRenderer closes the chain from the last child to the
			// receiver.
			LineRenderer lastLine = transform.Find("Wire").GetComponent<LineRenderer>();
			lastLine.SetPosition(0, lineStart);
			lastLine.SetPosition(1, receiver.position);
			allLR.Add(lastLine);

		}else{
			foreach (Transform child in transform.Find("Wire")) {
				child.GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {}
	
	public void damageObject(float[] shootParams) {
		// Index 2 of the shot parameters carries the damage.
		float damagePoints = shootParams[2];
		health -= damagePoints;
		if (health <= 0){
			print ("you killed me");
			bodyMesh.renderer.material.color = Color.gray;
			tubeMesh.renderer.material.color = Color.gray;
			led1.renderer.material.color = Color.black;
			led2.renderer.material.color = Color.black;
			collider.enabled = false;
			if (receiver != null)
				receiver.SendMessage("remoteMsg",SendMessageOptions.DontRequireReceiver);
			foreach(LineRenderer cLR in allLR){
                cLR.material = wireOffMat;
            }
		}
	}	
}
