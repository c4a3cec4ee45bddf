/*
 * Smoothly follows a target with a horizontal look-ahead, keeping the camera inside a rectangle
 * whose bounds can be tweened to new values, as checkpoints do. Update moves the camera only while
 * shouldFollowNow is true.
 */
using UnityEngine;

public class Camera2DFollow : MonoBehaviour {

	[SerializeField] private float damping = 1;
	[SerializeField] private float lookAheadFactor = 3;
	[SerializeField] private float lookAheadReturnSpeed = 0.5f;
	[SerializeField] private float lookAheadMoveThreshold = 0.1f;

	[SerializeField] private Transform target;
	[SerializeField]private Vector2 minXYClamp;
	[SerializeField]private Vector2 maxXYClamp;
	private float offsetZ;
	private Vector3 lastTargetPosition;
	private Vector3 currentVelocity;
	private Vector3 lookAheadPos;

	public bool shouldFollowNow;
	// Use this for initialization
	void Start ()
	{
		lastTargetPosition = target.position;
		// Keeps the starting depth offset from the target, so following never changes the camera's
		// z.
		offsetZ = (transform.position - target.position).z;
		// Detached so that movement of a former parent no longer moves the camera.
		transform.parent = null;
	
		// Hides any direct child named "Panel".
		foreach(Transform objTransform in transform)
		{
			if(objTransform.name.Equals("Panel"))
			{
				objTransform.gameObject.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(shouldFollowNow)
		{
			float xMoveDelta = (target.position - lastTargetPosition).x;
			
			// Only a per-frame horizontal move larger than the threshold resets the look-ahead;
			// otherwise it drifts back toward zero at lookAheadReturnSpeed units per second.
			bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;
			
			if (updateLookAheadTarget) {
				// Example: with lookAheadFactor 3 and the target moving left, the offset becomes
				// (-3, 0, 0).
				lookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(xMoveDelta);
				} else {
				lookAheadPos = Vector3.MoveTowards(lookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
			}
			
			Vector3 aheadTargetPos = target.position + lookAheadPos + Vector3.forward * offsetZ;
			// damping is the smoothing time; currentVelocity carries SmoothDamp's state between
			// frames.
			Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref currentVelocity, damping);
			// Clamping after smoothing keeps the camera inside the bounds even while it is still
			// catching up.
			newPos.x = Mathf.Clamp(newPos.x, minXYClamp.x, maxXYClamp.x);
			newPos.y = Mathf.Clamp(newPos.y, minXYClamp.y, maxXYClamp.y);
			transform.position = newPos;
			
			lastTargetPosition = target.position;
		}
	}
	
	public void Follow(Transform Target, bool ShouldFollow)
	{
		target = Target;
		shouldFollowNow = ShouldFollow;
	}
	public void Follow(bool ShouldFollow, Vector2 MinXY, Vector2 MaxXY)
	{
		shouldFollowNow = ShouldFollow;

		// Over 2 seconds the bounds slide from their current values to the new ones through the
		// Min and Max callbacks, so the camera eases into the new range rather than snapping.
		LeanTween.value(gameObject,new System.Action<Vector2>(Min), minXYClamp, MinXY, 2);
		LeanTween.value(gameObject,new System.Action<Vector2>(Max), maxXYClamp, MaxXY, 2);
	}
	void Min(Vector2 min)
	{
		minXYClamp = min;
	}
	void Max(Vector2 max)
	{
		maxXYClamp = max;
	}
}
