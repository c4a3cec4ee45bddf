/*
 * Trigger zone that removes boxes by parking them at (100, 100) and deactivating them, and kills
 * the player. A spirit that enters is despawned and SummonScript.theSpirit is cleared, so the
 * summoner no longer refers to it.
 */
using UnityEngine;

public class BoxHider : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag.Equals("Box")){
            other.transform.position = Vector2.one * 100;
            other.gameObject.SetActive(false);
        }
		else if(other.tag.Equals("Player"))
		{
			PlayerAction playerAction = other.GetComponent<PlayerAction>();
			playerAction.playerStatus = PlayerAction.PlayerStatus.Dead;
		}
		else if(other.tag.Equals("Spirit"))
		{
			FindObjectOfType<SummonScript>().theSpirit = null;
            other.gameObject.SetActive(false);
		}
	}
}
