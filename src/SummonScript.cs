/*
 * Lets the player summon one spirit and swap places with it while in Normal status. Start makes
 * one hidden copy of each spirit prefab. Each Left Shift press hides them all, picks one at
 * random, and tweens it from the player to a spot distanceSummon ahead, where SpiritGone makes it
 * solid. FixedUpdate keeps summonBlocked current by checking that spot against canSummonLayerMask.
 * A game reset clears theSpirit, so F does nothing until the next summon.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonScript : MonoBehaviour {
	[SerializeField]		AudioClip				summon;
	[SerializeField]		AudioClip				errorSummon;
	[SerializeField]		AudioClip				swap;
	[SerializeField]		Transform				body;
	[SerializeField]		List<GameObject>		spirits				= new List<GameObject>();
							List<GameObject>		summonedSpirits		= new List<GameObject>();
	[HideInInspector]		public GameObject		theSpirit;
	[SerializeField]		LayerMask 				canSummonLayerMask;
							float 					distanceSummon 		= 1.7f;
							bool 					summonBlocked;
							PlayerAction			playerAction;

	void OnEnable() {
		WorldController.OnGameReset += Reset;
		
	}
	void OnDisable() {
		WorldController.OnGameReset -= Reset;
	}
	
	void Reset() {
		theSpirit = null;
	}

	// Use this for initialization
	void Start () {
		playerAction = GetComponent<PlayerAction>();
		foreach (GameObject spirit in spirits) {
			summonedSpirits.Add(Instantiate(spirit, transform.position, Quaternion.identity) as GameObject);
		}
		foreach (GameObject spirit in summonedSpirits) {
			spirit.SetActive(false);
		}
	}

	void FixedUpdate() {
		summonBlocked = Physics2D.OverlapCircle (body.position + new Vector3((transform.localScale.x / (Mathf.Abs(transform.localScale.x))) * distanceSummon, 0), 0.15f, canSummonLayerMask);
	}

	// Update is called once per frame
	void Update () {
		if (playerAction.playerStatus == PlayerAction.PlayerStatus.Normal) {
			if (Input.GetKeyDown (KeyCode.LeftShift)) {
				// Summoning happens only if the target spot is clear.
				if (!summonBlocked) {
					Sound.PlayOneShot (summon, 0.6f);
					int index = Random.Range (0, summonedSpirits.Count);
					foreach (GameObject spirit in summonedSpirits) {
						// Trigger mode keeps every spirit non-solid until the tween ends and
						// SpiritGone sets layer 10.
						spirit.layer = 0;
						spirit.GetComponent<SpiritScript> ().Summoned (false);
						spirit.SetActive (false);
					}
					theSpirit = summonedSpirits [index];
					theSpirit.gameObject.SetActive (true);
					theSpirit.transform.position = transform.position;
					// The spirit faces opposite the player, because its x scale is the player's
					// negated.
					theSpirit.transform.localScale = new Vector2 (transform.localScale.x * -1, transform.localScale.y);
					LeanTween.move (summonedSpirits [index], transform.position + new Vector3 ((transform.localScale.x / (Mathf.Abs (transform.localScale.x))) * distanceSummon, 0), 0.25f).setOnComplete (SpiritGone);
				} else {
					Sound.PlayOneShot (errorSummon, 0.5f);
				}
			}
			if (Input.GetKeyDown (KeyCode.F)) {
					if (theSpirit != null && !playerAction.grab) {
							Sound.PlayOneShot (swap, 0.6f);
							// The spirit is switched off while the two positions are exchanged and
							// back on afterwards. Swapping is refused while the player is
							// grabbing.
							theSpirit.gameObject.SetActive (false);
							Vector2 spiritPos = theSpirit.transform.position;
							theSpirit.transform.position = transform.position;
							transform.position = spiritPos;
							theSpirit.gameObject.SetActive (true);
					}
			}
		}
	}

	void SpiritGone() {
		if (theSpirit) {
			theSpirit.layer = 10;
			theSpirit.GetComponent<SpiritScript> ().Summoned (true);
		}
	}
}
