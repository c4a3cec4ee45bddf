/*
 * Kills the player on contact, using a PlayerAction looked up once in Start.
 */
using UnityEngine;

public class Spikes : MonoBehaviour {
	private PlayerAction playerAction;

	void Start()
	{
		playerAction = FindObjectOfType<PlayerAction>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag.Equals("Player"))
		{
			playerAction.playerStatus = PlayerAction.PlayerStatus.Dead;
		}
	}
}
