using UnityEngine;

/// <summary>
/// Pans to the midpoint of the outermost players and sets the orthographic size from their spread,
/// clamped to minCamSize..maxCamSize, with both position and size eased by SmoothDamp over
/// smoothTime.
/// </summary>
public class CameraFollowAll : MonoBehaviour
{
	public Transform[] players = new Transform[4];											// Player Array mit den Spielern.
	public float minCamSize = 3.0f, maxCamSize = 8.0f, yOffset = 2.0f;	// Der Offset bezieht sich auf die Y Achse, die Kamera kann somit nach oben / unten verschoben werden.
	private float smoothTime = 0.3f;
	private Vector2 startPos, camCenter, distance;											// Dies ist die Startpos, imm aufbauend auf dieser Position aus
	private float camPos, camSize, zoomFactor, camVelo; 							// andere Berechnungen angestellt
	public float minYPos;
	private Vector3 currentVelo;
	public UnityEngine.UI.Text checkout;
	public Transform PosBall;
	void Start()
	{
		startPos = transform.position;
		if(transform.position.z != 0) print("Fehler: z-Pos. Camera muss 0 sein!");
	}
	void Update ()
	{
		if(players.Length > 0 && players[0] != null)
		{
			checkout.text = string.Empty;
			// Midpoint of the extremes per axis, e.g. x from -4 to 6 gives 1, then yOffset is
			// added to y.
			camCenter = new Vector2( (calcPos(true, true) + calcPos(false, true)) / 2, (calcPos(true, false) + calcPos(false, false)) / 2 + yOffset);
			// 17 minus the half width of the view (size times aspect), e.g. size 5 at 16:9 gives
			// 17 - 8.9 = 8.1.
			float xMax = 17 - (camera.orthographicSize * Screen.width/Screen.height); // X pos -drauf geht über die Y Pos (min/max)

			// xMod flips the sign so one comparison against xMax covers both the left and right
			// edge.
			int xMod = 1;
			if(camCenter.x<0)
				xMod = -1; // damit Kamera links auch funktioniert 
			if(camCenter.x < startPos.x * 2 && camera.orthographicSize > maxCamSize*0.9f) //Ansicht ganz Rausgezoomt wird der Spielfeldrand mit einberechnet
			{
				checkout.text = "xFull ";
				camCenter.x = startPos.x;
			}	
			else if(camera.orthographicSize >= minCamSize*1f && camCenter.x*xMod >= xMax) // Wenn gezoomt und es geht links rechts über sichtbare Spielfeld
			{
				checkout.text = "xLock ";
				// The added term shrinks as the view grows, e.g. size 8 adds 1 and size 4 adds 2.
				camCenter.x = xMax*xMod + (maxCamSize/camera.orthographicSize); // Es wird Wert auf x gelocked, in Abhängingkeit der Camera Zoom Stufe, wobei die Camerazoom Stufe die Bestimmende ist
			}
			else
			{
				checkout.text = "xRel ";
			}
			// Above 75% of maxCamSize the vertical focus is pinned to the start height.
			if(camera.orthographicSize > maxCamSize*0.75f) //Wird nur bei rausgezoomter Kamera wirksam, um zu verhindern, dass 
			{			//der Fokus von der Kamera über den StartPos betträchtlich wandert, keinen Einfluss auf die X Bewegung hat
				camCenter.y = startPos.y;
			}
			else
			{
				camCenter.y = camCenter.y + ((startPos.y/minCamSize)*0.6f);	// Startpos nach oben verschoben, wenn reingezoomt
			}
			
			// neue Kamera Position:
			transform.position = Vector3.SmoothDamp(transform.position, new Vector3(camCenter.x, camCenter.y, transform.position.z), ref currentVelo, smoothTime);
			
			// Spread per axis, including the 3 unit facing padding and the ragdoll scaling from
			// calcPos.
			distance = new Vector2((calcPos(false, true) - calcPos(true, true)), (calcPos(false, false) - calcPos(true, false)));
			// Width drives the zoom only when it beats the height by 15 or more; the target is 90%
			// of that spread, e.g. 30 wide and 10 high gives 27, which the clamp below cuts to
			// maxCamSize.
			if(distance.x-15 >= distance.y)
			{
				camSize = distance.x*1 - distance.x/10; 
				checkout.text += "X";
				zoomFactor = 1f;
			}
			else
			{
				camSize = distance.y*1 - distance.y/10;
				checkout.text += "Y";
				zoomFactor = 1f;
			}
				
			
			// smoothed Zoom
			if(camSize > minCamSize && camSize < maxCamSize)
			{
				 camera.orthographicSize = Mathf.SmoothDamp(camera.orthographicSize, camSize*zoomFactor,  ref camVelo, smoothTime);
				checkout.text += "=";
			}
			else if(camSize <= minCamSize)
			{
				 camera.orthographicSize = Mathf.SmoothDamp(camera.orthographicSize, minCamSize*zoomFactor, ref camVelo, smoothTime); 
				checkout.text += "-";
			}
			else if(camSize >= maxCamSize)
			{
				 camera.orthographicSize = Mathf.SmoothDamp(camera.orthographicSize, maxCamSize*zoomFactor, ref camVelo, smoothTime);
				checkout.text += "+";
			}
		}
	}
	/// <summary>
	/// Returns the smallest or largest x or y over all players. It starts from ±9999, so with no
	/// players set it returns that sentinel. Every counted player needs a PlayerCtrl component.
	/// </summary>
	private float calcPos(bool calcMin, bool calcX) // Die Kamera ermittelt die beiden am weitesten auseinanderliegenden Spieler und bezieht von diesen Positionen die Zoom / Fokus Werte raus.
	{
		float pos = calcMin ? 9999 : -9999;
		float posHelper = 0;
		int facing = 0;	// schaut Spieler Richtung links oder rechts:
		foreach(Transform curplayers in players)
		{
			if(curplayers != null)
			{
				posHelper = calcX ? curplayers.position.x : curplayers.position.y;
				if(curplayers.FindChild("myRagdoll") != null) 
				{
					// Assumes myRagdoll always holds Armature/mixamorig_Hips; the hips position is
					// scaled by 1.6 on x and 0.7 on y.
					Transform mixamorig_Hips = curplayers.FindChild("myRagdoll").FindChild ("Armature").FindChild("mixamorig_Hips");
					posHelper = calcX ? mixamorig_Hips.position.x*1.6f : (mixamorig_Hips.position.y*0.7f);	//Weil im Verlauf des Games der myRagdoll das Gameobject ist, welches die 
				}																							//Position der Spielfigur angibt.
				if(calcMin ? posHelper<pos : posHelper>pos)		// ist posHelper gerade kleiner / größer als Pos
				{
					pos = posHelper;
					facing = curplayers.GetComponent<PlayerCtrl>().facingRight ? 1 : -1; // 1 = schaut nach rechts, -1 = schaut nach links
				}
			}
		} // Ende for each, Beide Varabeln min/max Pos geben die am weitesten enternsten Koordinaten an.
		// Pads by 3 units only when the outermost player faces outward, so more is shown ahead of
		// a running figure.
		if(facing != 0 && calcX) 
		{
			if(calcMin && facing == -1)
			{
				pos -= 3; 	//mit der -3 sieht man mehr von der Umgebung und man kann den punkt der gelaufenden Figur besser sehen. :)
			}	
			else if(!calcMin && facing == 1){
				pos += 3;
			}
		}

		return pos; // gibt kleinsten (bei calcMin = true) oder größten Wert (calcMin = false) von den Spielerpositionen zurück.
	}			
}
