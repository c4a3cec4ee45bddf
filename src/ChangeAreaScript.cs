/*
 * When the player enters, sets MainMenu.didFinish, fades a UI panel to opaque and then loads the
 * "Main" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChangeAreaScript : MonoBehaviour {
    [SerializeField]
    private Image panel;

    /// <summary>
    /// Stops a second entry from starting another fade.
    /// </summary>
    bool entered;

	void OnTriggerEnter2D(Collider2D other)
	{
        if (other.tag.Equals("Player")&&!entered)
        {
            entered = true;
            StartCoroutine(CoverBlack());
            MainMenu.didFinish = true;
        }
	}

    IEnumerator CoverBlack()
    {
        while (true)
        {
            Color col = panel.color;
            // Alpha rises by the frame time, so a fade from 0 takes about one second.
            col.a += Time.deltaTime;
            panel.color = col;
            if (panel.color.a >= 1)
            {
                break;
            }
            yield return null;
        }

        Application.LoadLevel("Main");
    }
}
