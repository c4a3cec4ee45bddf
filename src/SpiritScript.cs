/*
 * Moves a summoned spirit along with any Box or Platform it stands on, using the same per-step
 * anchor method as the player, and hides the spirit when the game resets. SummonScript switches
 * its collider between trigger and solid through Summoned.
 */
using UnityEngine;

public class SpiritScript : MonoBehaviour {
	bool grounded;
	[SerializeField]	LayerMask 	whatIsGround;
	Transform 						standingOn;
	Transform 						_lastStandingOn;
	Vector3 						_activeLocalPlatformPoint;
	Vector3 						_activeGlobalPlatformPoint;
	[SerializeField]	float 		groundedRadius				= 0.2f;

	void OnEnable() {
		WorldController.OnGameReset += Reset;
		
	}
	void OnDisable() {
		WorldController.OnGameReset -= Reset;
	}
	
	void Reset() {
		gameObject.SetActive(false);
	}

	void FixedUpdate () {
		grounded = Physics2D.OverlapCircle (transform.position, groundedRadius, whatIsGround);
		
		
		RaycastHit2D hit = Physics2D.Raycast (transform.position, -Vector2.up, 0.2f, whatIsGround);
		// The support found in the previous step first carries the spirit by its motion, then the
		// ray finds the current support and records the anchor for the next step.
		if (standingOn != null) {
			PlatformHandler();
		}
		if (hit.collider != null) {
			if(hit.collider.tag.Equals("Box") || hit.collider.tag.Equals("Platform")) {
				standingOn = hit.transform;
			}
		}
		if (standingOn != null) {
			_activeGlobalPlatformPoint = transform.position;
			_activeLocalPlatformPoint = standingOn.transform.InverseTransformPoint(transform.position);
			
			if(_lastStandingOn != standingOn && grounded) {
				_lastStandingOn = standingOn;
			}
		}
		else{
			if (_lastStandingOn != null) {
				_lastStandingOn = null;
			}
		}
	}

	void PlatformHandler() {
		if (standingOn != null) {
			Vector3 newGlobalPlatformPoint = standingOn.transform.TransformPoint(_activeLocalPlatformPoint);
			
			Vector3 moveDistance = (newGlobalPlatformPoint - _activeGlobalPlatformPoint);
			if (moveDistance != Vector3.zero)
				transform.Translate(moveDistance, Space.World);
		}
		standingOn = null;
	}

	public void Summoned(bool Appear) {
		if (Appear) {
			// The collider is solid while Appear is true; as a trigger it lets other bodies pass
			// through.
			collider2D.isTrigger = false;
		}
		else {
			collider2D.isTrigger = true;
		}
	}
}
