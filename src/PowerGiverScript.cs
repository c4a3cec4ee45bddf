/*
 * Hands the summoning ability to the player the first time they touch this trigger, showing
 * instructions for 7.5 seconds.
 */
using UnityEngine;

public class PowerGiverScript : MonoBehaviour {
	bool			entered;
	[SerializeField]	GameObject			instruction;
	[SerializeField]	GameObject			power;

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag.Equals ("Player") && !entered) {
			entered = true;
			instruction.SetActive(true);
			power.SetActive(false);
			other.GetComponent<SummonScript>().enabled = true;
			// The entered flag means repeated touches do nothing.
			Invoke("HideInstructions",7.5f);
		}
	}

	void HideInstructions() {
		instruction.SetActive (false);
	}
}
