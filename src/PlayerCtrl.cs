/*
 * Drives a side-view player from raw axis input each frame: it walks along its local forward axis,
 * jumps, ducks, shifts 0.5 along Z to hide, and turns to face left or right. Ground contact comes
 * from collisions with objects tagged "Ground", and it gates both jumping and hiding. Pressing up
 * or down arms a one-shot activation, which OnTriggerStay sends as "activMsg" to the next trigger
 * it touches. When movement is locked and goZaxis is set, the player eases along Z to plPosStart.z
 * + gotoZpos + 0.1.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour
{
	private MainGame mainGame;

	public Animator anim;
	public PlayerTransform plTrans;
	public bool canMove = true;
	public float speed = 5f;
	public Vector3 MoveDirection = Vector3.zero;
	public bool canHide = true;
	public bool isGrounded;
	public int playerID;
	public int teamID;
	public Vector3 plPosStart; // original start pos
	public float horizInput;
	public float vertInput;
	public string xCtrl = "Horizontal";
	public string yCtrl = "Vertical";
	
	public string fireKey;
	public string jumpKey;
	public int activate;
	private int activOnce;
	public float gotoZpos;
	public bool goZaxis;
	private bool sendActivation;
	public bool facingRight = true;
	
	void Start()
	{
		mainGame = GameObject.Find ("_MainScript").GetComponent<MainGame> ();
		plTrans = transform.GetComponent<PlayerTransform>();
		// teamID comes from the match script's teamPlayer table, indexed by this player's ID.
		teamID = mainGame.teamPlayer [playerID];
		// Yaw 90 matches the default facingRight; flipPlayer switches between 90 and 270.
		rigidbody.MoveRotation(Quaternion.Euler(0,90,0));
		plPosStart = transform.position;
	}
	
	void Update ()
	{
		horizInput = Input.GetAxisRaw(xCtrl);
		vertInput = Input.GetAxisRaw (yCtrl);

		if (canMove) {


			// Only Z is set, from |horizInput|: the body is yawed 90 or 270, so local forward
			// already points the way the player faces.
			MoveDirection = new Vector3 (MoveDirection.x, MoveDirection.y, Mathf.Abs(horizInput));
			// With speed 5 and full input, the player moves 5 units/s on ground, 2.5 in the air
			// and 3.5 while ducking (whatever the ground state); holding up gives no walk.
			if (vertInput == 0) {
				if (isGrounded) {
					transform.Translate (MoveDirection * speed * Time.deltaTime);
				}else{
					transform.Translate (MoveDirection * speed * 0.5f * Time.deltaTime);
				}
			}
			if (vertInput < 0){
				transform.Translate (MoveDirection * speed * 0.7f * Time.deltaTime);
			}
			anim.SetFloat ("Speed", Mathf.Abs(horizInput));
	
			// Grounded is cleared at once rather than waiting for OnCollisionExit.
			if (isGrounded && Input.GetButtonDown (jumpKey)) {
				rigidbody.AddForce (new Vector3 (0, 140, 0), ForceMode.Impulse);
				anim.SetBool ("Grounded", false);
				anim.SetTrigger ("falling");
			}
			// Facing is not updated while holding up.
			if (vertInput <= 0) {
				flipPlayer ();
			}
			if(vertInput < 0) {
				anim.SetFloat ("Duck", -vertInput);
				// activOnce is set only on the frame the press starts (activate was still 0), so
				// holding the input does not send again.
				if(activate == 0) {
					activOnce = -1;
				}
				activate = -1;
				
			}else if(vertInput > 0 && canHide) {
				if(activate == 0) {
					activOnce = 1;
				}
				activate = 1;

				int lookDir = facingRight ? 1 : -1;
				anim.SetInteger ("Hide", lookDir);
				float step = speed * Time.deltaTime *.3f;
				float newPos = (plPosStart.z + 0.5f);

				if(transform.position.z != newPos){
					rigidbody.MovePosition(new Vector3(transform.position.x, transform.position.y, newPos));
				}
			}else {
				activate = 0;
				anim.SetInteger ("Hide", 0);
				anim.SetFloat ("Duck", 0);
				if(transform.position.z != plPosStart.z)
					rigidbody.MovePosition(new Vector3(transform.position.x, transform.position.y, plPosStart.z));
			}
		}

		if (!canMove && goZaxis){
			float step = speed * Time.deltaTime *.3f;
			float newPos = (plPosStart.z + gotoZpos+.1f);
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y, newPos), step);
		}
	}
	
	void flipPlayer ()
	{
		if (facingRight && horizInput < 0) {
			facingRight = false;
			rigidbody.MoveRotation (Quaternion.Euler (0, 270, 0));
		} else if (!facingRight && horizInput > 0) {
			facingRight = true;
			rigidbody.MoveRotation (Quaternion.Euler (0, 90, 0));
		}
	}
	
	private bool IsGrounded ()
	{
		bool isGrd;
		if (Physics.Raycast (transform.position, -Vector3.up, collider.bounds.extents.y + 0.1f)) {
			print(name + " gr.");
			isGrd = true;
			anim.ResetTrigger ("falling");
		} else {
			isGrd = false;
			anim.SetTrigger ("falling");
		}
		anim.SetBool ("Grounded", isGrd);
		return isGrd;
	}
	
	void OnCollisionStay (Collision col)
	{
		if (col.transform.tag == "Ground") {
			canHide = true;
			anim.ResetTrigger ("falling");
			anim.SetBool ("Grounded", true);
			isGrounded = true;
		}
	}
	
	void OnTriggerStay (Collider col)
	{
		if(col.transform.IsChildOf(transform)){
			return;
		}if(activOnce != 0) {
			print ("activ to " + col.transform.name);
			col.transform.SendMessage ("activMsg", activOnce, SendMessageOptions.DontRequireReceiver);
			activOnce = 0;
		}
	}
	
	void OnCollisionExit (Collision collisionInfo)
	{
		// Leaving the ground only counts while canMove, so scripted moves keep the grounded state.
		if (collisionInfo.transform.tag == "Ground" && canMove) {
			canHide = false;
			anim.SetBool ("Grounded", false);
			isGrounded = false;
			anim.SetTrigger ("falling");
		}
	}
		
	public void canActivate ()
	{
	}

	public void changePos(Vector3 newPos){
		transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
	}
}
