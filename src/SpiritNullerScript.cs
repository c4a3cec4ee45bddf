/*
 * Zone where spirits are removed. A spirit that enters is deactivated. A player who enters loses
 * the summoned spirit, and if the player was grabbing it, it is released with mass 50 and no
 * physics material. Either way SummonScript.theSpirit is cleared.
 */
using UnityEngine;

public class SpiritNullerScript : MonoBehaviour {
    private SummonScript summonSpirit;

	void Start()
	{
		summonSpirit = FindObjectOfType<SummonScript>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag.Equals("Spirit"))
		{
			summonSpirit.theSpirit = null;
            other.gameObject.SetActive(false);
        }
		else if(other.tag.Equals("Player"))
		{
			PlayerAction playerAction = other.GetComponent<PlayerAction>();
			// Captured before theSpirit is cleared so it can still be deactivated below.
			GameObject _spirit = summonSpirit.theSpirit;
			if(playerAction.wantToGrabObject != null && playerAction.wantToGrabObject.gameObject == _spirit)
			{
				playerAction.wantToGrabObject.rigidbody2D.mass = 50;
				playerAction.wantToGrabObject.collider2D.sharedMaterial = null;
				playerAction.wantToGrabObject.collider2D.enabled = false;
				// The collider is switched off and on again after its material is cleared.
				playerAction.wantToGrabObject.collider2D.enabled = true;
				playerAction.wantToGrabObject = null;
			}
			summonSpirit.theSpirit = null;
            if (_spirit != null)
            {
                _spirit.SetActive(false);
            }
		}
	}
}
