/*
 * Runs the menu scene: a full-screen cover fades out from black on start, the buttons start play
 * or quit, and a static flag switches the scene to a finished view. Each fade step changes the
 * cover's alpha by half the frame time, so a full fade takes about two seconds. Play fades the
 * cover in, passes the continue choice to LevelKnower and loads scene "1". GOTOMain undoes the
 * finished view by restoring the saved position and swapping the areas back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {
	[SerializeField] Image				cover;
	[SerializeField] Transform			mainArea;
	[SerializeField] Transform			finishedArea;
	[SerializeField] Camera2DFollow		cameraScript;
	[SerializeField] GameObject 		panelGUI;
	[SerializeField] Button				buttonPlay;
	[SerializeField] Button 			buttonContinue;

	public static bool 				didFinish		= false;

	Vector3 oldCamPos;

	// Use this for initialization
	void Start () {
		cover.gameObject.SetActive (true);
		StartCoroutine (CoverBlack (0.5f));
		oldCamPos = transform.position;

		if (didFinish) {
			cover.gameObject.SetActive (true);
			// Wiping saved progress here makes the Level read below return 0, so Continue ends up
			// disabled.
			PlayerPrefs.DeleteAll ();
			StartCoroutine (CoverBlack (2f));
			didFinish = false;
			panelGUI.SetActive (false);
			cameraScript.shouldFollowNow = true;
			finishedArea.gameObject.SetActive(true);
			mainArea.gameObject.SetActive(false); 
		}
		int lastLevel = PlayerPrefs.GetInt ("Level");
		// Continue is offered only when a stored Level of 2 or more exists; a missing key reads as
		// 0.
		if (lastLevel >= 2) {
			buttonContinue.interactable 	= true;
		}
		else {
			buttonContinue.interactable 	= false;
		}
	}

	public void Play (bool ShouldContinue) {
		StartCoroutine (GoToPlay(ShouldContinue));
	}

	public void Exit () {
		Application.Quit ();
	}

	public void GOTOMain() {
		panelGUI.SetActive (true);
		transform.position = oldCamPos;
		cameraScript.shouldFollowNow = false;
		finishedArea.gameObject.SetActive (false);
		mainArea.gameObject.SetActive (true);
	}

	IEnumerator GoToPlay(bool shouldContinue) {
		cover.gameObject.SetActive(true);
		yield return new WaitForSeconds (0.7f);
		while (true) {
			Color col = cover.color;
			col.a += Time.deltaTime / 2;
			cover.color = col;
			if (cover.color.a >= 1) {
				break;
			}
			yield return null;
		}
		LevelKnower.isContinue = shouldContinue;
		Application.LoadLevel ("1");
	}

	IEnumerator CoverBlack(float delay) {
		cover.color = Color.black;
		yield return new WaitForSeconds (delay);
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
