/*
 * Moves a bullet forward every physics step, stretches its LineRenderer from near its spawn point
 * to its current position, and raycasts across the distance just travelled to find hits. A hit on
 * the shooter, or on a same-team player when friendlyFire is off, is skipped by casting again from
 * that object. A real hit stops the bullet, pushes any rigidbody and sends damageObject. Kill
 * removes the bullet after lifetime seconds.
 */
using UnityEngine;

public class NewBullet : MonoBehaviour {

	public float playerID;
	private string playerIDstr;

	public float teamID;
	public bool friendlyFire; //enables friendlyfire.

	public float damage = 1;
	public float force = 10;

	private Ray ray;
	private RaycastHit hit;

	public float speed = 120;
	public float lifetime = 1;
	public float lineWidth = .2f;

	bool alive = true;

	private Vector3 last_pos;
	private Vector3 first_pos;

	private LineRenderer my_linerender;

	public ParticleSystem partSparks;


	public LayerMask maskNoEnemy;
	public LayerMask maskNormal;

	void Start () {

		Invoke("Kill",lifetime); //when bullets time runs out, destroys
		playerIDstr = "Player" + playerID.ToString ();

		my_linerender = transform.GetComponent<LineRenderer>();
		last_pos = transform.position;

		// Only x is pushed ahead, by 0.7 times forward.x, so the trail's tail starts just past the
		// spawn point.
		first_pos = new Vector3(transform.position.x + 0.7f * transform.forward.x, transform.position.y, transform.position.z);

		// Team 0 bullets use maskNoEnemy in place of maskNormal for the masked raycast.
		maskNormal =  teamID==0 ? maskNoEnemy : maskNormal;
		
	}

	void FixedUpdate () {

		if (!alive)
			return;

		last_pos = transform.position;


		my_linerender.SetWidth (lineWidth,lineWidth);
		my_linerender.SetPosition (1, first_pos);
		transform.Translate(Vector3.forward*speed*Time.deltaTime);

		my_linerender.SetPosition (0, transform.position);

		// Casting along the segment moved this step checks every point the bullet passed, not just
		// where it lands.
		bool hit_onRaycast = Physics.Raycast(last_pos, transform.forward, out hit, Vector3.Distance(last_pos, transform.position), maskNormal);

		//checking collision
		if (hit_onRaycast && hit.transform.name == playerIDstr){
			// With playerID 2 the name checked is Player2; hitting it recasts from that object's
			// position with no mask.
			hit_onRaycast = Physics.Raycast(hit.transform.position, transform.forward, out hit, Vector3.Distance(last_pos, transform.position));
		}
		if (hit_onRaycast && hit.collider.gameObject.GetComponent<NewPlayerControl>() != null) {
			if(!friendlyFire && hit_onRaycast && hit.collider.gameObject.GetComponent<NewPlayerControl>().teamID == teamID)
			{
				print(string.Format("WARP BULLET"));
				hit_onRaycast = Physics.Raycast(hit.transform.position, transform.forward, out hit, Vector3.Distance(last_pos, transform.position));
			}
		}
		if (hit_onRaycast) {

			//damage done and force
			speed = 0;
			my_linerender.SetPosition(0, hit.point);
			
			if (hit.rigidbody) {
				hit.rigidbody.AddForceAtPosition(transform.forward*force*1000f, hit.point);
			}
			
			if (hit.collider.gameObject.tag == "Player") {
				// Receiver gets shooter ID, team, damage, travel direction rounded to -1, 0 or 1,
				// and the previous height.
				float[] message = {playerID, teamID, damage, Mathf.RoundToInt(transform.forward.x), last_pos.y};
				hit.transform.SendMessage("damageObject", message, SendMessageOptions.DontRequireReceiver); //if hit, damage dealt
			}
			else
			{		
				ParticleSystem instSparksImpact = Instantiate (partSparks, hit.point, Quaternion.Euler (0, 90 * -transform.forward.x, 0)) as ParticleSystem;
				Destroy (instSparksImpact.gameObject, 1f);

				float[] message = {playerID, teamID, damage, Mathf.RoundToInt(transform.forward.x), last_pos.y};
				hit.transform.SendMessage("damageObject", message, SendMessageOptions.DontRequireReceiver); //if hit, damage dealt
			}

			// Once dead, FixedUpdate stops moving the bullet; Kill still destroys it when lifetime
			// ends.
			alive = false;
		}
	}
	
	void Kill() {
		Destroy(transform.gameObject);
	}
	
	
}
