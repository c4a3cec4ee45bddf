/*
 * Elevator that, when the player steps in, plays the door clip and closes, then after the door
 * clip plus 0.2 s rises to y 19.9 over the move clip's length while that clip plays. Game reset
 * reopens it and stops the rise and the pending sound.
 */
using UnityEngine;
using System.Collections;

public class ElevatorScript : MonoBehaviour {

	/// <summary>
	/// True from the player's entry until reset, so a ride starts only once.
	/// </summary>
	private bool move;

    [SerializeField]
    private AudioClip elevatorDoor;
    [SerializeField]
    private AudioClip elevatorMove;
	void OnEnable()
	{
		WorldController.OnGameReset += Reset;
	}
	void OnDisable()
	{
		WorldController.OnGameReset -= Reset;
	}
	void Reset()
	{
		move = false;
		animation.Play("Open");
        Sound.Stop();
        // Cancelling the tween and coroutines stops a rise in progress and the delayed move sound.
        LeanTween.cancel(gameObject);
        StopAllCoroutines();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag.Equals("Player")&&!move)
		{
            Sound.PlayOneShot(elevatorDoor, 0.6f);
			move = true;
			animation.Play("Close");
            LeanTween.move(gameObject, new Vector3(transform.position.x, 19.9f), elevatorMove.length).setDelay(elevatorDoor.length + 0.2f);
            StartCoroutine( ElevatorSound());
		}
	}

    IEnumerator ElevatorSound()
    {
        yield return new WaitForSeconds(elevatorDoor.length + 0.2f);
        Sound.PlayOneShot(elevatorMove,1f);
    }
}
