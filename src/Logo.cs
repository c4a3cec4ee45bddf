/*
 * Intro sequence run by one coroutine. The logo tint and camera background fade from black to
 * white and back to black. The logo is then hidden and the credits image is faded out and back in,
 * after which the "Main" scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Logo : MonoBehaviour {
    [SerializeField]
    private Image TB_Logo;
    [SerializeField]
    private Image credits;
    private bool changeColor;
	private Camera mainCam;
	
    void Start()
    {
        TB_Logo.color = Color.black;
		mainCam = Camera.main;
        credits.gameObject.SetActive(false);
        StartCoroutine(ChangeColor());
    }
    IEnumerator ChangeColor()
    {
        while(true)
        {
            // Lerp by frame time slows as it nears white, so the blue channel passing 0.98 ends
            // this phase and snaps to pure white.
            if (changeColor==false)
            {
                if (TB_Logo.color.b <= 0.98)
                {
                    TB_Logo.color = Color.Lerp(TB_Logo.color, Color.white, Time.deltaTime);
                }
                else
                {
                    changeColor = true;
                    TB_Logo.color = Color.white;
                }
                mainCam.backgroundColor = TB_Logo.color;
            }
            else if(changeColor)
            {
                // Second phase goes toward black twice as fast until blue drops below 0.01, then
                // leaves the loop; the camera background tracks the logo in both phases.
                if (TB_Logo.color.b >= 0.01)
                {
                    TB_Logo.color = Color.Lerp(TB_Logo.color, Color.black, Time.deltaTime * 2);
                    mainCam.backgroundColor = TB_Logo.color;
                }
                else
                {
                    break;
                }
            }
            // Yielding 0 waits one frame, the same as yielding null.
            yield return 0;
        }
        yield return new WaitForSeconds(2);
        TB_Logo.gameObject.SetActive(false);
        credits.gameObject.SetActive(true);

        while(true)
        {
            Color col = credits.color;
            // Alpha changes by half the frame time, so a full fade from 1 takes about two seconds.
            col.a -= Time.deltaTime/2;
            credits.color = col;
            if(credits.color.a<=0)
                break;
            yield return null;
        }
        // Credits stay hidden for 4 seconds before fading back in.
        yield return new WaitForSeconds(4);
        
        while (true)
        {
            Color col = credits.color;
            col.a += Time.deltaTime/2;
            credits.color = col;
            if (credits.color.a >= 1)
                break;
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("Main");
    }
}
