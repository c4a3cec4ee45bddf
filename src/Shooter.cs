/*
 * Repeatedly fires one pooled projectile from this object's position with a fixed force, pausing
 * only while the player is Invulnerable. The projectile is created once, on first enable, with a
 * gravity-free, rotation-locked Rigidbody2D, and it is reused for every shot. A game reset cancels
 * the pending timers and restarts the cycle.
 */
using UnityEngine;
using System.Collections;

public class Shooter : MonoBehaviour {
	[SerializeField]	AudioClip 	shootClip;
	[SerializeField]	float 		shootDelay;
	[SerializeField]	Vector2 	shootVector;
	[SerializeField]	GameObject	throwObjectPrefab;
	GameObject 						throwObject;
	bool							canShoot;
	bool							stopShoot;
	PlayerAction					playerAction;
	// Use this for initialization
	void OnEnable () {
		WorldController.OnGameReset += Reset;
		if (!throwObject) {
			playerAction = FindObjectOfType<PlayerAction>();
			throwObject = Instantiate(throwObjectPrefab, transform.position, Quaternion.identity) as GameObject;
			throwObject.AddComponent<Rigidbody2D>();
			throwObject.rigidbody2D.gravityScale = 0;
			throwObject.rigidbody2D.fixedAngle = true;
			throwObject.SetActive(false);
			throwObject.transform.eulerAngles = transform.eulerAngles;
		}
		StartCoroutine (ShootArrow ());
	}

	void OnDisable() {
		WorldController.OnGameReset -= Reset;
		Hide ();
	}

	IEnumerator ShootArrow() {
		bool shoot = false;
		canShoot = true;
		while (true) {
			if(playerAction.playerStatus == PlayerAction.PlayerStatus.Normal || playerAction.playerStatus == PlayerAction.PlayerStatus.Dead) {
				if(shoot) {
					if(shootClip) {
						audio.PlayOneShot(shootClip);
					}
					throwObject.rigidbody2D.velocity = Vector2.zero; 
					throwObject.transform.position = transform.position;
					throwObject.SetActive(shoot);
					throwObject.rigidbody2D.AddForce(shootVector);
					shoot = false;
					canShoot = false;
					// Shooting is allowed again after 2 minus shootDelay seconds, and the loop
					// then waits shootDelay, so with shootDelay 0.5 a shot comes every 2 seconds.
					// Each shot is hidden 5 seconds later unless it is fired again.
					Invoke("ShootDelay", 2 - shootDelay);
					CancelInvoke("Hide");
					Invoke("Hide", 5);
				}
				if(canShoot) {
					yield return new WaitForSeconds(shootDelay);
					shoot = true;
				}
				// A reset request cancels both timers, so the next cycle waits a full shootDelay.
				if(stopShoot) {
					CancelInvoke("Hide");
					CancelInvoke("ShootDelay");
					shoot = false;
					stopShoot = false;
					canShoot = true;
				}
				yield return null;
			}
			else {
				yield return null;
			}
		}
	}

	void Hide() {
		if (throwObject) {
			throwObject.SetActive(false);
		}
	}

	void ShootDelay() {
		canShoot = true;
	}

	void Reset() {
		stopShoot = true;
	}
}
