/*
 * Redraws this object's line from its own position to lineBase on each physics step, so the line
 * follows both ends as they move.
 */
using UnityEngine;

public class anyLineRen : MonoBehaviour {
	private Vector3 lineStartPos;
	private LineRenderer my_linerender;
	public Transform lineBase;

	void Start () 
	{
		lineStartPos = transform.position;
		my_linerender = transform.GetComponent<LineRenderer>();
	}

	void FixedUpdate () 
	{
		my_linerender.SetPosition(1, lineBase.position);
		my_linerender.SetPosition(0, transform.position);
	}
}
