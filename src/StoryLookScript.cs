/*
 * Plays an ending sequence when the player enters this trigger. Player control and summoning are
 * disabled, motion and walking animation are stopped, and the camera is told to follow. The cover
 * then fades in, hands over to the menu's GOTOMain, and fades out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StoryLookScript : MonoBehaviour {
	[SerializeField]	MainMenu	mainScript;
	[SerializeField]	Image		cover;
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag.Equals ("Player")) {
			cover.gameObject.SetActive(true);
			other.GetComponent<PlayerAction> ().enabled = false;
			other.GetComponent<SummonScript> ().enabled = false;
			other.rigidbody2D.velocity = new Vector2(0, other.rigidbody2D.velocity.y);
			Animator anim = other.GetComponent<Animator> ();
			anim.SetFloat ("Speed", 0);
			anim.SetBool ("Grounded", true);
			FindObjectOfType<Camera2DFollow> ().Follow(true, new Vector2(3,0.9f), new Vector2(37,0.9f));
			StartCoroutine (CoverBlack());
		}
	}

	IEnumerator CoverBlack() {
		// The cover waits 5 seconds, takes about 2 seconds to turn opaque, holds for 1.5 seconds,
		// then takes about 2 more to clear.
		yield return new WaitForSeconds (5);
		while (true) {
			Color col = cover.color;
			col.a += Time.deltaTime / 2;
			cover.color = col;
			if (cover.color.a >= 1) {
				break;
			}
			yield return null;
		}
		mainScript.GOTOMain ();
		yield return new WaitForSeconds (1.5f);
		while (true) {
			Color col = cover.color;
			col.a -= Time.deltaTime / 2;
			cover.color = col;
			if (cover.color.a <= 0) {
				break;
			}
			yield return null;
		}
		cover.gameObject.SetActive(false);
	}
}
