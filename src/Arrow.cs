/*
 * Arrow trigger that kills the player on contact and deactivates itself when it hits ground or a
 * spirit, or when the game resets through WorldController.OnGameReset.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    /// <summary>
    /// Looked up lazily on the first player contact and cached for later hits.
    /// </summary>
    PlayerAction playerAction;

    void OnEnable()
    {
        WorldController.OnGameReset += Reset;
    }
    void OnDisable()
    {
        WorldController.OnGameReset -= Reset;
    }

	void OnTriggerEnter2D(Collider2D other)
	{
        if (other.tag.Equals("Player"))
        {
            if (!playerAction)
            {
                playerAction = FindObjectOfType<PlayerAction>();
            }
            // Only a player in the Normal status is switched to Dead; other statuses are left as
            // they are.
            switch (playerAction.playerStatus)
            {
                case PlayerAction.PlayerStatus.Normal:
                    playerAction.playerStatus = PlayerAction.PlayerStatus.Dead;
                    break;
            }
        }
        else if(other.tag.Equals("Ground")||other.tag.Equals("Spirit"))
        {
            Reset();
        }
	}

    void Reset()
    {
        gameObject.SetActive(false);
        transform.position = Vector2.one * 100;
    }
}
