/*
 * Frames all players with an orthographic camera by easing toward the middle of their bounding
 * box, raised by yOffset, and zooming by how far apart they are. calcPos supplies each edge of
 * that box, using a ragdoll's hips when there is one and adding lead room ahead of the outermost
 * player. The text field shows which axis drove the zoom.
 */
using UnityEngine;

public class Camera2DFollow : MonoBehaviour
{
	public Transform[] players; // The position that that camera will be following.
	public float minCamSize = 3;
	public float maxCamSize = 8;
	private float smoothTime = 0.3f;
	public float yOffset = 2.0f;
	public float minYPos;
	
	private Vector2 camCenter;
	private Vector2 distance;
	private float camSize;
	private float zoomFactor;
	private float camVelo;
	private Vector3 currentVelo;
	public UnityEngine.UI.Text checkout;

	void Start () 
	{
		
	}

	void Update () 
	{

		if (players.Length > 0 && players[0] != null) {
			
			camCenter = new Vector2 ((calcPos(true,true)+calcPos(false,true))/2, (calcPos(true,false)+calcPos(false,false))/2 + yOffset);
			transform.position = Vector3.SmoothDamp(transform.position, new Vector3(camCenter.x,camCenter.y,transform.position.z), ref currentVelo, smoothTime);

			distance = new Vector2((calcPos(false,true)-calcPos(true,true)),(calcPos(false,false)-calcPos(true,false)));

			// Example: a spread of x=30 and y=10 gives 30-15>=10, so camSize is 30*0.7-3=18; that
			// is above maxCamSize 8, so the target becomes 8*0.8=6.4.
			if ((distance.x-15) >= distance.y){
				camSize = distance.x*0.7f - (distance.x/10);
				checkout.text = "X";
				zoomFactor = 0.8f;
			}else{
				camSize = distance.y*1.2f - (distance.y/30);
				checkout.text = "Y";
				zoomFactor = 1f;
			}
			// A camSize exactly equal to minCamSize or maxCamSize matches no branch, so the size
			// stays as it is.
			if (camSize > minCamSize && camSize < maxCamSize){
				camera.orthographicSize = Mathf.SmoothDamp(camera.orthographicSize,camSize*0.6f, ref camVelo, smoothTime);
			}else if (camSize < minCamSize){
				camera.orthographicSize = Mathf.SmoothDamp(camera.orthographicSize,minCamSize, ref camVelo, smoothTime);
			}else if (camSize > maxCamSize){
				camera.orthographicSize = Mathf.SmoothDamp(camera.orthographicSize,maxCamSize*zoomFactor, ref camVelo, smoothTime);
			}

		}
	}

	private float calcPos(bool calcMin, bool calcX){
		// The ±9999 starting values come back unchanged when every player is null.
		float tempPos = calcMin ? 9999 : -9999;
		float checkPos = 0;
		int playerDir = 0;
		foreach (Transform player in players){
			if (player != null){
				checkPos = calcX ? player.position.x : player.position.y;
				if (player.FindChild("myRagdoll") != null){
					Transform rHips = player.FindChild("myRagdoll").FindChild("Armature").FindChild("mixamorig_Hips");
					// Ragdoll hips positions are scaled by 0.7 before they are compared.
					checkPos = calcX ? rHips.position.x*0.7f : rHips.position.y*0.7f;
				}
				if ((calcMin && checkPos < tempPos) || (!calcMin && checkPos > tempPos)){
					tempPos = checkPos;
					playerDir = player.GetComponent<PlayerCtrl>().facingRight ? 1 : -1;
				}
			}
		}
		// Only the x edges get 3 units of lead, and only when the extreme player faces outward.
		if (playerDir != 0 && calcX){
			if (calcMin && playerDir == -1){
				tempPos -= 3.0f;
			}else if (!calcMin && playerDir == 1){
				tempPos += 3.0f;
			}
		}
		return tempPos;
	}
}
