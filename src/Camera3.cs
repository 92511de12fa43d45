/*
 * Frames several players, plus extra targets added through setNewObject, with an orthographic
 * camera. After a 0.6 s delay the non-null players are collected into Objects. Each frame
 * GetExtremes measures their bounding box, SetCameraPos eases toward its centre and SetCameraSize
 * zooms to fit, while a background layer trails for parallax. With one player the camera instead
 * follows onlyPlayer at a fixed size, and setWinnerCam and ragdollCam switch between these modes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Camera3 : MonoBehaviour
{
	public Transform onlyPlayer;
	public Transform[] players = new Transform[4];
	public int anzPlayers;
	public bool startCamMove;
	public List<Transform> Objects = new List<Transform>();
	public List<float> allPosX = new List<float>();
	public List<float> allPosY = new List<float>();
	public float minSizeY = 8f;
	private float maxSizeY = 30f;
	public float yOffset = 2.0f;
	private float xTolerance = 7.0f;
	private float smoothTime = 0.3f;
	private float maxX,minX,maxY,minY;
	private float camVelo;
	private Vector3 currentVelo;
	public Transform parallaxBG;
	private Vector3 parallaxOffset;
	public float parallaxPower = 0.1f;

	void Start () 
	{
		// The size set in the scene becomes the upper zoom limit.
		maxSizeY = camera.orthographicSize;
		StartCoroutine("WaitAfterStart");
		// An aspect of about 4:3 gets a viewport with bands of 15% of the height above and below.
		if (camera.aspect > 1.3f && camera.aspect < 1.4f){ // iPad
			camera.rect = new Rect(0f,0.15f,1f,0.7f);
		}
		if (parallaxBG != null){
			// Chosen so that the formula in Update gives back the background's scene position at
			// start.
			parallaxOffset = parallaxBG.position - transform.position * (1 - parallaxPower);
		}
	}
	IEnumerator WaitAfterStart() {
		yield return new WaitForSeconds (0.6f);
		anzPlayers = 0;
		foreach (Transform onePlayer in players) {
			if (onePlayer != null){
				anzPlayers++;
				Objects.Add(onePlayer);
			}
    	}
		if (anzPlayers > 0) {
			startCamMove = true;
		
		}
	}
	
	void GetExtremes () 
	{
		for(int i=0 ; i < Objects.Count ; i++) {
			if (Objects[i] != null){
				Vector2 tempPos = Objects[i].transform.position;
				allPosX.Add (tempPos.x);
				allPosY.Add (tempPos.y);
			}else{
				Objects.Remove(Objects[i]);
			}
		}
		// Only the x range is widened by xTolerance, which leaves room at the sides.
		maxX = Mathf.Max(allPosX.ToArray()) + xTolerance;
		minX = Mathf.Min(allPosX.ToArray()) - xTolerance;
		maxY = Mathf.Max(allPosY.ToArray());
		minY = Mathf.Min(allPosY.ToArray());
		allPosX.Clear();
		allPosY.Clear();
	}
	
	void SetCameraPos () 
	{
		Vector3 centerPos = new Vector3 (maxX + minX, maxY + minY,0) /2;
		transform.position = Vector3.SmoothDamp(transform.position, new Vector3(centerPos.x,centerPos.y+yOffset,transform.position.z), ref currentVelo, smoothTime);
	}
	
	void SetCameraSize () 
	{
		// Half the view width at the minimum size; with minSizeY 8 on a 16:9 screen this is about
		// 14.2.
		float minPosY = minSizeY * Screen.width / Screen.height;
		float calcX = Mathf.Abs (maxX - minX)*0.5f;
		float calcY = Mathf.Abs (maxY - minY)*0.7f;
		float calcYX = Mathf.Max (calcX,minPosY);
		// Example on 16:9: an x span of 40 gives calcX 20, or 11.25 as a size, and a y span of 10
		// gives 7; the target is the largest, 11.25, clamped to minSizeY and maxSizeY.
		camera.orthographicSize = Mathf.SmoothDamp(camera.orthographicSize, Mathf.Clamp(Mathf.Max(new float[] {calcY, calcYX*Screen.height/Screen.width, minSizeY }),minSizeY,maxSizeY), ref camVelo, smoothTime);
	}

	void Update () 
	{
		if (startCamMove) {
			if (anzPlayers > 1) {
				GetExtremes ();
				SetCameraPos ();
				SetCameraSize ();
				if (parallaxBG != null){
					// The background follows the camera by 1 - parallaxPower of its movement, so it
					// drifts slowly against the view.
					parallaxBG.position = transform.position * (1 - parallaxPower) + parallaxOffset;
				}
			} else if (onlyPlayer != null) {
				camera.orthographicSize = Mathf.SmoothDamp(camera.orthographicSize, 4.0f, ref camVelo, smoothTime);
				transform.position = Vector3.SmoothDamp(transform.position, onlyPlayer.position, ref currentVelo, smoothTime);
			}
		}
	}
	
	public void setWinnerCam(bool[] winners){
		anzPlayers = 0;
		Transform[] allPlayers = new Transform[4];
		int tempCount = 0;
		for (int i = 0; i < winners.Length; i++) {
			if (winners[i]){
				anzPlayers++;
				// Winners are packed to the front of a new four-slot array in index order.
				allPlayers[tempCount] = players[i];
				tempCount++;
			}
		}
		players = allPlayers;
		// With one winner, Update takes the single-player branch.
		if (anzPlayers == 1){
			foreach (Transform player in players){
				if (player != null){
					onlyPlayer = player;
				}
			}
		}else{
			if (onlyPlayer != null){ onlyPlayer = null; }
			Objects = players.ToList<Transform>();
		}
	}
	
	public void setNewObject(Transform newGoal){
		Objects.Add (newGoal);
	}
	
	public void shakeCam(float shakeForce = 1f){
		StartCoroutine(shakeCamCR(shakeForce));
	}
	
	/// <summary>
	/// The offset is not undone here; while the camera is moving, the SmoothDamp in Update eases it
	/// back.
	/// </summary>
	IEnumerator shakeCamCR(float shakeForce = 1f){
		for (int i = 0; i <= 10; i++) {
			Vector3 newPos = new Vector3(Random.Range(-1,2)*shakeForce,Random.Range(-1,2)*shakeForce,0);
			transform.position += newPos;
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(0.1f);
	}
	/// <summary>
	/// Every non-null entry not named mixamorig_Hips is set to null, and onlyPlayer ends as the
	/// last entry that was null or a hips bone.
	/// </summary>
	public void ragdollCam(){
		for(int i=0 ; i < Objects.Count ; i++) {
			if (Objects[i] != null && Objects[i].name != "mixamorig_Hips"){
				Objects[i] = null;
			}else{
				onlyPlayer = Objects[i];
			}
		}
	}

}
