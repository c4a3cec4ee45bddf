/*
 * Carries a box along with the platform or box it rests on. Each physics step it first applies the
 * support's movement since the last step, using the local point stored then. It then raycasts down
 * to find the current support and stores fresh global and local points for the next step.
 */
using UnityEngine;
public class BoxScript : MonoBehaviour {

	[SerializeField]
	private LayerMask whatIsGround;
	[SerializeField]
	private Transform standingOn;
	[SerializeField]
	private Transform _lastStandingOn;
	private Vector3 _activeLocalPlatformPoint;
	private Vector3 _activeGlobalPlatformPoint;

	RaycastHit2D hit;
	private Vector3 PlatformVelocity;

	void FixedUpdate ()
	{
		// The ray starts 0.3 below the centre and reaches 0.5 further down, hitting only layers in
		// whatIsGround.
		hit = Physics2D.Raycast(transform.position - new Vector3(0, 0.3f), -Vector2.up, 0.5f, whatIsGround);

		if(standingOn != null)
		{
			// Must run before standingOn is refreshed, because it uses the points stored on the
			// previous step and then clears standingOn.
			PlatformHandler();
		}
		if(hit.collider != null)
		{
			if(hit.collider.tag.Equals("Platform")||hit.collider.tag.Equals("Box"))
			{
				standingOn = hit.transform;
			}
 
		}

		if(standingOn != null)
		{
			_activeGlobalPlatformPoint = transform.position;
			_activeLocalPlatformPoint = standingOn.transform.InverseTransformPoint(transform.position);

			if(_lastStandingOn != standingOn)
			{
				_lastStandingOn = standingOn;
			}
		}
		else if(_lastStandingOn != null)
		{
			_lastStandingOn = null;
		}
	}
	
	private void PlatformHandler ()
	{
		if(standingOn != null)
		{
			// Example: if the platform moved 0.2 right since the last step, the stored local point
			// maps to a global point 0.2 further right, so the box is translated by (0.2, 0, 0).
			var newGlobalPlatformPoint = standingOn.transform.TransformPoint(_activeLocalPlatformPoint);
			var moveDistance = (newGlobalPlatformPoint - _activeGlobalPlatformPoint);
			
			if (moveDistance != Vector3.zero)
			{
				transform.Translate(moveDistance, Space.World);
			}
		}
		// Cleared so the box keeps following only if this step's raycast finds a support again.
		standingOn = null;
	}
}
