/*
 * Frames exactly two players each frame with no smoothing: the camera jumps to their midpoint and
 * sizes itself to fit half their horizontal and vertical distance, never below minSizeY.
 */
using UnityEngine;

public class Camera3original : MonoBehaviour 
{
	public Transform player1;
	public Transform player2;
	public float minSizeY = 5f;

	private void SetCameraPos () 
	{
		Vector3 centerPos = (player1.position + player2.position) * 0.5f;
		camera.transform.position = new Vector3(centerPos.x,centerPos.y,camera.transform.position.z);
	}

	private void SetCameraSize () 
	{
		float minPosY = minSizeY * Screen.width / Screen.height;
		float calcX = Mathf.Abs (player1.position.x - player2.position.x)*0.5f;
		float calcY = Mathf.Abs (player1.position.y - player2.position.y)*0.5f;
		// calcYX is a half-width; multiplying it by height over width turns it into an
		// orthographic size.
		float calcYX = Mathf.Max (calcX,minPosY);
		camera.orthographicSize = Mathf.Max (new float[] {calcY, calcYX*Screen.height/Screen.width, minSizeY });
	}

	void Update () 
	{
		SetCameraPos ();
		SetCameraSize ();
	}
}
