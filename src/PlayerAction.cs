/*
 * Controls the player each physics step: horizontal movement, facing, pushing or pulling a grabbed
 * object, footstep sounds, riding moving platforms and dying from long falls. FixedUpdate does the
 * physics work, and Update reads the E and Space presses; the two share the grab, grounded and
 * status fields. While the component is enabled, WorldController's reset event returns the player
 * to Normal and undoes the dead look. Any status other than Normal leaves horizontal velocity at
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAction : MonoBehaviour {
	#region Variables

	public enum PlayerStatus {
		Normal = 0,
		Invulnerable,
		Dead
	}
	[HideInInspector]	public 		Transform 	areaPlayerIN;
	bool 								grounded;
	[SerializeField]	float 			speed;
	[SerializeField]	float			jumpForce					= 250f;
	public 				bool 			grab;
	bool 								isFacingLeft;
	[HideInInspector]	public 		Transform 	wantToGrabObject;
	float 								grabRadius					= 0.25f;
	bool 								canGrab;
	[SerializeField]	LayerMask 		grabbablesLayerMask;
	[SerializeField]	Transform 		body;
	[SerializeField]	float			groundedRadius;
	[SerializeField]	LayerMask 		whatIsGround;
	Animator 							animator;
	Rigidbody2D 						rigid2D;
	Transform 							standingOn;
	Transform 							_lastStandingOn;
	Vector3 							_activeLocalPlatformPoint;
	Vector3 							_activeGlobalPlatformPoint;
	[SerializeField]	float 			fatalSeconds				= 1.6f;
	[SerializeField]	float			secondsNotGrounded;
	float 								moveStep;
	float 								plusStep					= 0.5f;
	public PlayerStatus 				playerStatus;
	bool 								isPlayerdead;
	[SerializeField]	List<AudioClip>	footsteps					= new List<AudioClip>();
	[SerializeField]	AudioClip		jumpClip;
	bool 								jumped;

	[SerializeField]	GameObject		deadR;

	#endregion

	void OnEnable() {
		WorldController.OnGameReset += Reset;

	}
	void OnDisable() {
		WorldController.OnGameReset -= Reset;
	}

	void Reset() {
		secondsNotGrounded = 0;
		playerStatus = PlayerStatus.Normal;
		if (isPlayerdead) {
			deadR.SetActive(false);
			animator.SetBool("Dead", false);
			isPlayerdead = false;
		}
	}

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		rigid2D = GetComponent<Rigidbody2D> ();
	}
	
	void FixedUpdate () {
		Vector2 vel = Vector2.zero;
		// Horizontal speed is cleared every step, and only the Normal branch sets it again.
		// Clamping with the current value as the minimum just caps upward speed at 5.1.
		vel.y = Mathf.Clamp (rigid2D.velocity.y, rigid2D.velocity.y, 5.1f);
		rigid2D.velocity = vel;

		grounded = Physics2D.OverlapCircle (transform.position, groundedRadius, whatIsGround);
		float move = 0f;
		switch (playerStatus) {
			case PlayerStatus.Normal:
				// localScale.x divided by its magnitude is +1 or -1 depending on facing, so the
				// probe sits grabRadius ahead of the body.
				canGrab = Physics2D.OverlapCircle (body.position + new Vector3((transform.localScale.x / (Mathf.Abs(transform.localScale.x))) * grabRadius, 0), 0.15f, grabbablesLayerMask);
				animator.SetBool ("Grounded", grounded);
				
				move = Input.GetAxis("Horizontal");
				if(wantToGrabObject == null) {
					if(grab) {
						grab = false;
						animator.SetBool("Grab", grab);
					}
					animator.speed = 1;
					if(move > 0 && isFacingLeft)
						Flip();
					else if( move < 0 && !isFacingLeft)
						Flip();

					rigid2D.velocity = new Vector2(move * speed, rigid2D.velocity.y);
					animator.SetFloat("Speed", Mathf.Abs(move));
				}
				else if(wantToGrabObject != null) {
					// While grabbing, the object and the player both move at 60 percent speed. If
					// they drift more than 1 unit apart on either axis, the grab is dropped and
					// the object's material is cleared.
					wantToGrabObject.rigidbody2D.velocity = new Vector2(move * speed * 0.6f, wantToGrabObject.rigidbody2D.velocity.y);
					if(Mathf.Abs(wantToGrabObject.position.x - transform.position.x) > 1 || Mathf.Abs(wantToGrabObject.position.y - transform.position.y) > 1) {
						grab = false;
						wantToGrabObject.rigidbody2D.mass = 50;
						wantToGrabObject.collider2D.sharedMaterial = null;
						wantToGrabObject.collider2D.enabled = false;
						wantToGrabObject.collider2D.enabled = true;
						wantToGrabObject = null;
						animator.SetBool("Grab", grab);
					}
					rigid2D.velocity = new Vector2(move * speed * 0.6f, rigid2D.velocity.y);
					// Speed is signed by facing here, so pushing forward gives a positive value
					// and pulling back gives a negative one.
					animator.SetFloat("Speed", ((transform.localScale.x / (Mathf.Abs (transform.localScale.x)))* move));
				}
			break;

			case PlayerStatus.Dead:
				if(!isPlayerdead) {
					deadR.SetActive(true);
					animator.SetBool("Dead", true);
				}
				isPlayerdead = true;
			break;
		}

		if (move != 0f) {
			if (moveStep <= Time.time && grounded && !jumped) {
				moveStep = Time.time + plusStep;
				// The clip in slot 0 is played and then swapped with a random later slot, so with
				// at least two clips the same clip never plays twice in a row.
				int i = Random.Range (1, footsteps.Count);
				audio.clip = footsteps [0];
				audio.Play ();
				AudioClip tempClip = footsteps [0];
				footsteps [0] = footsteps [i];
				footsteps [i] = tempClip;

			}
		}


		RaycastHit2D hit = Physics2D.Raycast (transform.position, -Vector2.up, 0.2f, whatIsGround);
		// Order matters here. The platform found in the last step first carries the player by its
		// motion, then the ray picks up the current platform and records its anchor point for the
		// next step.
		if (standingOn != null) {
			PlatformHandler();
		}
		if (hit.collider != null) {
			if(hit.collider.tag.Equals("Platform")) {
				standingOn = hit.transform;
			}
		}
		if (standingOn != null) {
			_activeGlobalPlatformPoint = transform.position;
			_activeLocalPlatformPoint = standingOn.transform.InverseTransformPoint(transform.position);
			
			if(_lastStandingOn != standingOn) {
				_lastStandingOn = standingOn;
			}
		}
		else{
			if (_lastStandingOn != null) {
				_lastStandingOn = null;
			}
		}

		if (!grounded) {
			secondsNotGrounded += Time.deltaTime;
		}
		if (grounded) {
			jumped = false;
			// Landing after more than fatalSeconds in the air kills the player. With the default
			// of 1.6, a 2-second fall sets Dead but a 1-second jump does not.
			if(secondsNotGrounded > fatalSeconds) {
				playerStatus = PlayerStatus.Dead;
			}
			secondsNotGrounded = 0;
		}
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.E)) {
			if (canGrab) {
				// A 1.5-unit ray ahead picks the target. Box and Spirit become the grab target,
				// and anything else on the layer is treated as a Switch and pressed.
				RaycastHit2D getGrabObj = Physics2D.Raycast(body.position, new Vector3((transform.localScale.x / (Mathf.Abs(transform.localScale.x))) * 0.5f, 0), 1.5f, grabbablesLayerMask);
				if(getGrabObj.collider != null ) {
					if(getGrabObj.collider.tag.Equals("Box") || getGrabObj.collider.tag.Equals("Spirit")) {
						wantToGrabObject = getGrabObj.transform;
					}
					else{
						getGrabObj.transform.GetComponent<Switch>().Pressed();
					}
				}
			}
			// Because grab toggles, the press that finds a new target also grabs it. A second
			// press releases it and clears the target.
			if (wantToGrabObject) {
				grab = !grab;
				if(grab) {
					wantToGrabObject.rigidbody2D.mass = 50;
					wantToGrabObject.collider2D.sharedMaterial = collider2D.sharedMaterial;
					wantToGrabObject.collider2D.enabled = false;
					wantToGrabObject.collider2D.enabled = true;
				}
				else {
					wantToGrabObject.rigidbody2D.mass = 50;
					wantToGrabObject.collider2D.sharedMaterial = null;
					wantToGrabObject.collider2D.enabled = false;
					wantToGrabObject.collider2D.enabled = true;
					wantToGrabObject = null;
				}
				animator.SetBool("Grab", grab);
			}
		}

		if (Input.GetKeyDown (KeyCode.Space)) {
			if(grounded && !grab){
				Jump(jumpForce);
			}
		}
	}

	void PlatformHandler() {
		if (standingOn != null) {
			// The stored local point is projected again through the platform's current transform;
			// its difference from last step's world point is how far the platform moved.
			Vector3 newGlobalPlatformPoint = standingOn.transform.TransformPoint(_activeLocalPlatformPoint);
			
			Vector3 moveDistance = (newGlobalPlatformPoint - _activeGlobalPlatformPoint);
			if (moveDistance != Vector3.zero)
				transform.Translate(moveDistance, Space.World);
		}
		standingOn = null;
	}

	void Jump(float Force) {
		audio.clip = jumpClip;
		audio.Play ();
		animator.SetBool ("Grounded", true);
		// Velocity is zeroed first, so the jump starts from rest instead of adding to the current
		// vertical speed.
		rigid2D.velocity = Vector2.zero;
		rigid2D.AddForce(new Vector2 (0, Force));
		jumped = true;
	}

	void Flip () {
		isFacingLeft = !isFacingLeft;
		Vector3 theScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
		transform.localScale = theScale;
	}

	void OnDrawGizmos () {
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere (body.position + new Vector3((transform.localScale.x / (Mathf.Abs(transform.localScale.x))) * grabRadius, 0), 0.15f);
	}
}
