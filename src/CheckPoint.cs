/*
 * Checkpoint for one area. On first player contact it tweens the camera bounds, saves progress
 * through LevelKnower.WriteStatus and records the area on the player. On game reset it returns the
 * player here if the player's area is still this one, puts every rigidbody child of the area back
 * to its starting position and rotation, reactivates it, and resets any Switch children.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckPoint : MonoBehaviour {

    /// <summary>
    /// Value passed to LevelKnower.WriteStatus as the saved level.
    /// </summary>
    public int areaNumber;
	[SerializeField]
	private Vector2 cameraClipPositionMin, cameraClipPositionMax;
	[SerializeField]
	private Transform area;
    /// <summary>
    /// Set by LevelKnower when continuing, so already passed checkpoints don't trigger again.
    /// </summary>
    [HideInInspector]
    public bool checkpointed;
    private Transform player;
	private PlayerAction playerAction;
	/// <summary>
	/// Parallel lists filled in child order in Start; Reset reads them with the same order and
	/// filter.
	/// </summary>
	private List<Vector2> areaChildPosition = new List<Vector2>();
	private List<Vector3> areaChildRotation = new List<Vector3>();
                              
	void OnEnable()
	{
		WorldController.OnGameReset += Reset;
	}
	void OnDisable()
	{
		WorldController.OnGameReset -= Reset;
	}

	void Start ()
	{
		foreach(Transform child in area)
		{
			if(child.rigidbody2D!=null)
			{
				areaChildPosition.Add(child.transform.position);
				areaChildRotation.Add(child.transform.eulerAngles);
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
        if (other.tag.Equals("Player") && !checkpointed) {
			checkpointed = true;
            FindObjectOfType<Camera2DFollow>().Follow(true, cameraClipPositionMin, cameraClipPositionMax);
			//When player reach the checkpoint, store the game status with level number.
			LevelKnower.WriteStatus(areaNumber);
			player = other.transform;
			playerAction = player.GetComponent<PlayerAction>();
			playerAction.areaPlayerIN = area;
		}

	}

	void Reset()
	{
		if(playerAction!=null && playerAction.areaPlayerIN == area)
		{
			player.position = transform.position;
		}

		// i advances only for rigidbody children, the same filter Start used, so each child gets
		// back its own stored entry.
		int i =0;
		foreach(Transform child in area)
		{
			if(child.rigidbody2D != null)
			{
				child.transform.position = areaChildPosition[i];
				child.transform.eulerAngles = areaChildRotation[i];
				child.gameObject.SetActive(true);
				i++;
			}
			// Timer turns the switch to Left, which tweens its door back to the starting value.
			if(child.GetComponent<Switch>())
			{
				child.GetComponent<Switch>().Timer();
			}
		}
	}
}
