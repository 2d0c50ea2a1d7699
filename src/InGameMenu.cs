/*
 * Toggles a pause menu with Escape or the Start button. Pausing shows every child of this object,
 * mutes the character's listener, blurs the main view, stops scaled time and turns on the border
 * and title cameras; unpausing reverses each step.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour {
    bool paused = false;

    public Camera mainCamera;
    public Character character;

    public Camera borderCamera;
    public Camera titleCamera;
    public ParticleSystem[] titleParticles;
	// Use this for initialization
	void Start () {
        // Applies the unpaused state at load, so the menu children start hidden and time runs at
        // normal speed.
        UpdateState();
	}
	
	// Update is called once per frame
	void Update () {
	    if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Start"))
        {
            paused = !paused;
            UpdateState();
        }

        if (paused)
        {
            foreach (ParticleSystem p in titleParticles)
            {
                // With timeScale at zero the particles would not advance on their own, so each
                // frame steps them 0.1 seconds by hand.
                p.Simulate(0.1f, true, false);
            }
        }
	}

    void UpdateState()
    {
        if (paused)
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(true);
            }

            character.GetComponent<AudioListener>().enabled = false;
            mainCamera.GetComponent<BlurEffect>().enabled = true;
            Time.timeScale = 0f;
            borderCamera.enabled = true;
            titleCamera.enabled = true;
        }
        else
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(false);
            }

            character.GetComponent<AudioListener>().enabled = true;
            mainCamera.GetComponent<BlurEffect>().enabled = false;
            Time.timeScale = 1f;
            borderCamera.enabled = false;
            titleCamera.enabled = false;
        }

    }

    public void UnPause()
    {
        paused = !paused;
        UpdateState();
    }

}
