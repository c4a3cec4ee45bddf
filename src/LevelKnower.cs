/*
 * Fades the scene in from black on start. When continuing, it reads the saved "Level" from
 * PlayerPrefs, enables summoning from level 2, marks earlier checkpoints as passed and places the
 * player at the checkpoint for that level. WriteStatus is the saving side, called by checkpoints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelKnower : MonoBehaviour {
    [SerializeField]
    private Image panel;
    [SerializeField]
	private List<CheckPoint> checkPoints = new List<CheckPoint>();
	/// <summary>
	/// One-shot flag, cleared here once it has been used.
	/// </summary>
	public static bool isContinue = false;
	
	// Use this for initialization
	void Start () {
        StartCoroutine(CoverTransparent());
		if(isContinue)
		{
			isContinue = false;
			int level = PlayerPrefs.GetInt("Level");
			//Iterate CheckPoints and stage end status to the last the player reach.
			if (level >= 2)
            {
                FindObjectOfType<SummonScript>().enabled = true;
            }
			// Checkpoint i belongs to level i + 2. Example: level 4 marks indices 0 and 1 as
			// passed and puts the player at index 2; a level below 2 matches none.
			for(int i=0;i<checkPoints.Count; i++)
			{
				if(i+2<level)
				{
					checkPoints[i].checkpointed = true;
				}
				if(i+2==level)
				{
					PlayerAction player = FindObjectOfType<PlayerAction>();
					player.transform.position = checkPoints[i].transform.position;
					player.areaPlayerIN = checkPoints[i].transform;
				}
			}
		}
	}
	
	public static void WriteStatus(int level)
	{
		// GetInt returns 0 when no level is stored yet.
		int savedLevel = PlayerPrefs.GetInt("Level");
		// Progress only rises: reaching level 3 after level 5 was saved keeps 5.
		if(savedLevel < level)
		{
			PlayerPrefs.SetInt("Level", level);
		}
	}
    IEnumerator CoverTransparent()
    {
        Color col = panel.color;
        col.a = 1;
        panel.color = col;
        // The panel stays fully black for 0.5 s, then its alpha falls by the frame time, clearing
        // in about one second.
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            col = panel.color;
            col.a -= Time.deltaTime;
            panel.color = col;
            if (panel.color.a <= 0)
            {
                break;
            }
            yield return null;
        }
    }
}
