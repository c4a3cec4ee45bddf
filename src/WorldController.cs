/*
 * Pressing R restarts the attempt: a panel fades to black, OnGameReset tells every subscriber to
 * reset, and after half a second the panel fades back. canRestart blocks another restart while a
 * fade runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class WorldController : MonoBehaviour {
    [SerializeField]
    private Image panel;
	public delegate void Reset();
	/// <summary>
	/// Static, so it is shared by all instances.
	/// </summary>
	public static bool canRestart = true;
	public static event Reset OnGameReset;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R) && canRestart)
        {
            StartCoroutine(CoverBlack());
        }
    }

    IEnumerator CoverBlack()
    {
        canRestart = false;
        while (true)
        {
            Color col = panel.color;
            col.a += Time.deltaTime;
            panel.color = col;
            if (panel.color.a >= 1)
            {
                break;
            }
            yield return null;
        }
        // Invoking an event with no subscribers would throw, hence the null check; resets run
        // while the screen is fully covered.
        if (OnGameReset != null)
        {
            OnGameReset();
        }

        yield return new WaitForSeconds(0.5f);

        while (true)
        {
            Color col = panel.color;
            col.a -= Time.deltaTime;
            panel.color = col;
            if (panel.color.a <= 0)
            {
                break;
            }
            yield return null;
        }
        canRestart = true;
    }
}
