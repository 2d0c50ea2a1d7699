/*
 * Keeps one highlighted entry in a list of menu options that keyboard, stick and mouse share. Up
 * and down keys or the vertical axis move the index with wrap-around, and mouse hover reports
 * through UpdateSelection. UpdateMouse marks only the chosen entry's mouseIn, so its PaddleMagnet
 * pulls the paddle there. Return or Fire1 calls OnMouseDown on each action component found on the
 * selected object.
 */
using UnityEngine;

public class KeyboardMenu : MonoBehaviour {
    public PaddleMagnet[] selections;
    public int selection;

    private bool controllerDead = false;
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Takes the index of the matching entry, or the last one if it appears twice; an unknown
    /// script leaves the index as is.
    /// </summary>
    public void UpdateSelection(PaddleMagnet script)
    {
        int i = 0;
        foreach (PaddleMagnet selectionScript in selections)
        {
            if ( selectionScript == script)
            {
                selection = i;
            }
            i++;
        }
        UpdateMouse();
    }
	
	// Update is called once per frame
	void Update () {
	    // The && binds tighter than ||, so the key presses always count and only the stick is
	    // gated by controllerDead.
	    if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetAxis("Vertical") < -0.5f && !controllerDead)
        {
            selection++;
            if (selection >= selections.Length)
            {
                selection = 0;
            }
            UpdateMouse();
        }
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxis("Vertical") > 0.5f && !controllerDead)
        {
            selection--;
            if (selection < 0)
            {
                selection = selections.Length - 1;
            }
            UpdateMouse();
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetButton("Fire1"))
        {
            if (selections[selection].gameObject.GetComponent<LoadSceneButton>())
            {
                selections[selection].gameObject.GetComponent<LoadSceneButton>().OnMouseDown();
            }
            if (selections[selection].gameObject.GetComponent<Credits>())
            {
                selections[selection].gameObject.GetComponent<Credits>().OnMouseDown();
            }
            if (selections[selection].gameObject.GetComponent<Unpause>())
            {
                selections[selection].gameObject.GetComponent<Unpause>().OnMouseDown();
            }
            if (selections[selection].gameObject.GetComponent<QuitGameButton>())
            {
                selections[selection].gameObject.GetComponent<QuitGameButton>().OnMouseDown();
            }
            if (selections[selection].gameObject.GetComponent<HighScores>())
            {
                selections[selection].gameObject.GetComponent<HighScores>().OnMouseDown();
            }
        }

        // Set after the moves, so a stick push moves one step on its first frame past 0.5 and no
        // more until it returns inside the dead zone.
        if (Mathf.Abs(Input.GetAxis("Vertical")) > 0.5f)
        {
            controllerDead = true;
        }
        else
        {
            controllerDead = false;
        }

    }

    void UpdateMouse()
    {
        for (int i = 0; i < selections.Length; i++ )
        {
            if ( i == selection)
            {
                selections[i].mouseIn = true;
            }
            else
            {
                selections[i].mouseIn = false;
            }
        }
    }
}
