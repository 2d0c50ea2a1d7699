/*
 * Runs a credits roll from a menu option. A click shocks the shared paddle, and one second later
 * the view switches to the credits camera while the credits object rises. The roll ends when it
 * passes a height or the player presses Escape or Start, which restores the cameras, the position
 * and the paddle.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

    public Camera mainCamera;
    public Camera creditsCamera;

    private bool creditsOn = false;
    private float creditsMaxTimer = 20f;
    private float creditsTimer = 0f;

    public GameObject creditsParent;

    public Material glow;
    public Material nonGlow;

    private Vector3 original;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (creditsOn)
        {
            UpdateCredits();
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButton("Start"))
            {
                CreditsOver();
            }
        }
	}

    void UpdateCredits()
    {
        // Rises one unit per second of scaled time, so the roll lasts as many seconds as the
        // distance left below y 18.
        creditsParent.transform.position += Vector3.up * Time.deltaTime;

        if (creditsParent.transform.position.y > 18f)
        {
            CreditsOver();
        }
    }

    public void OnMouseDown()
    {
        if (!this.GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().shocking)
        {
            this.GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().Shock(transform.position);
            // The delay counts in scaled time and gives the paddle shock a second to play before
            // the camera swap.
            Invoke("CreditsBegin", 1f);
            this.transform.GetChild(0).renderer.material = glow;
        }
        
    }

    void CreditsBegin()
    {
        mainCamera.enabled = false;
        creditsCamera.enabled = true;
        creditsOn = true;
        // Saved so CreditsOver can put the roll back for the next run.
        original = creditsParent.transform.position;
    }

    void CreditsOver()
    {
        this.transform.GetChild(0).renderer.material = nonGlow;
        mainCamera.enabled = true;
        creditsCamera.enabled = false;
        creditsOn = false; 
        creditsTimer = 0f;
        creditsParent.transform.position = original;
        this.GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().StopShock();
    }
}
