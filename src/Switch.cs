/*
 * Lever that drives a door between its starting value and newPos, as either position or Euler
 * rotation. Each lever tween ends in Done, which tweens the door by the current direction. Left
 * returns it to the start. Right sends it to newPos, resets a linked switch through Timer and,
 * with hasTimer, flips the lever back after timer seconds. Pressed toggles the direction;
 * OtherSwitchOn and Timer force Left.
 */
using UnityEngine;

public class Switch : MonoBehaviour {

	enum SwitchDirection
	{
		Left, Right
	};
	enum TransformChange
	{
		Position, Rotation
	};
	[SerializeField]
	private AudioClip leverClip;
	[SerializeField]
	private SwitchDirection switchDir;
	[SerializeField]
	private TransformChange transformChange;
	[SerializeField]
	private Switch otherSwitch;
	[SerializeField]
	private Transform Door;
	/// <summary>
	/// Taken in Start from the door's position or Euler angles, depending on transformChange.
	/// </summary>
	private Vector3 oldPos;
	[SerializeField]
	private Vector3 newPos;
	[SerializeField]
	private float completeTime;
	[SerializeField]
	private bool hasTimer;
	[SerializeField]
	private float timer;
	private Animator animator;
	[SerializeField]
	private GameObject switchObject;
	private float leverCompleteTime;

	void Start()
	{
		// The lever tween in Pressed takes half the clip's length, or no time without a clip.
		leverCompleteTime = leverClip ? leverClip.length : 0;
		switch(transformChange)
		{
		case TransformChange.Position:
			oldPos = Door.transform.position;
			break;
		case TransformChange.Rotation:
			oldPos = Door.transform.eulerAngles;
			break;
		}
		// Sets the starting lever angle, 40 or -40 degrees; Done then places the door for that
		// direction.
		switch(switchDir)
		{
		case SwitchDirection.Left:
			LeanTween.rotate(switchObject,new Vector3(0,0,40),0.1f).setOnComplete(Done);
			break;
		case SwitchDirection.Right:
			LeanTween.rotate(switchObject,new Vector3(0,0,-40),0.1f).setOnComplete(Done);
        
            break;
		}
	}

    void Update()
    {
        // While the direction is Right and the door is inactive, the lever flips back;
        // completeTime is -1 only briefly while Pressed reactivates the door.
        if (Door.gameObject.activeInHierarchy == false && completeTime != -1 && switchDir == SwitchDirection.Right)
        {
            OtherSwitchOn();
        }
    }

	public void Pressed()
	{
        if (leverClip) Sound.PlayOneShot(leverClip);
		switch(switchDir)
		{
		case SwitchDirection.Left:
			switchDir = SwitchDirection.Right;
			// With a zero completeTime the door is snapped back to its start and reactivated at
			// once.
			if(completeTime==0)
			{
				if(transformChange == TransformChange.Position)
					Door.transform.position = oldPos;
				else
					Door.transform.eulerAngles = oldPos;
				float time = completeTime;
				completeTime = -1;
				Door.gameObject.SetActive(true);
				completeTime = time;
			}
			// The direction is already Right here, so Done sends the door to newPos.
			LeanTween.rotate(switchObject,new Vector3(0,0,-40),leverCompleteTime/2).setOnComplete(Done);
			break;
		case SwitchDirection.Right:
			switchDir = SwitchDirection.Left;
			LeanTween.rotate(switchObject,new Vector3(0,0,40),leverCompleteTime/2).setOnComplete(Done);
			
			break;
		}
	}

	void Done()
	{
		// Cancelling first stops an earlier door tween or lever timer from fighting the new one.
		LeanTween.cancel(Door.gameObject);
		CancelInvoke("OtherSwitchOn");
		switch(switchDir)
		{
		case SwitchDirection.Left:
			switch(transformChange)
			{
			case TransformChange.Position:
				LeanTween.move(Door.gameObject, oldPos,completeTime);
				break;
			case TransformChange.Rotation:
				LeanTween.rotate(Door.gameObject, oldPos,completeTime);
				break;
			}
			break;
		case SwitchDirection.Right:
			if(otherSwitch != null)
			{
				otherSwitch.Timer();
			}
			switch(transformChange)
			{
			case TransformChange.Position:
				LeanTween.move(Door.gameObject, newPos,completeTime);
				break;
			case TransformChange.Rotation:
				LeanTween.rotate(Door.gameObject, newPos,completeTime);
				break;
			}
			if(hasTimer)
			{
				// Example: with timer 3, the lever flips back 3 s after the door starts moving and
				// the door returns; a later Done cancels this pending flip.
				Invoke("OtherSwitchOn", timer);
			}
			break;
		}
	}

	public void OtherSwitchOn()
	{
        if (leverClip) Sound.PlayOneShot(leverClip);
		switchDir = SwitchDirection.Left;

		LeanTween.rotate(switchObject,new Vector3(0,0,40),0.1f).setOnComplete(Done);
	}

	/// <summary>
	/// Resets to Left without sound; called by CheckPoint reset and by a linked switch.
	/// </summary>
	public void Timer()
	{
		switchDir = SwitchDirection.Left;
		LeanTween.rotate(switchObject,new Vector3(0,0,40),0.1f).setOnComplete(Done);
	}
}
