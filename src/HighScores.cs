/*
 * Switches between the main camera and a high-scores camera. Clicking this object starts a paddle
 * shock, and one second later ScoresBegin turns off the main camera and its input controller.
 * Escape or Start, while ScoreController is in View state, reverses this and stops the shock.
 */
using UnityEngine;

public class HighScores : MonoBehaviour {
	public Camera mainCamera;
	public Camera highScoresCamera;
	bool highScoresOn = false;
	ScoreController scoreController;

	public Material glow;
	public Material nonGlow;
	
	// Use this for initialization
	void Start () {
		scoreController = GameObject.Find("Score Controller").GetComponent<ScoreController>();
	}
	
	// Update is called once per frame
	void Update () {
		if(scoreController.currentState == ScoreController.State.View)
		{
			UpdateHighScores();
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetButton("Start"))ScoresOver();
		}
	}
	
	void UpdateHighScores()
	{	
		if(highScoresOn)
		{
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetButton("Start"))ScoresOver();
		}
	}

	public void OnMouseDown(){
		// The click only acts while the paddle is not already shocking.
		if(!GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().shocking)
		{
			GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().Shock(transform.position);
			// Invoke finds ScoresBegin by its name string, so renaming that method would stop the
			// delayed switch without a compile error.
			Invoke("ScoresBegin", 1f);
			transform.GetChild(0).renderer.material = glow;
		}
	}
	
	public void ScoresBegin()
	{
		mainCamera.transform.Find("KeyboardGamepadController").gameObject.SetActive(false);
		mainCamera.enabled = false;
		highScoresCamera.enabled = true;
		highScoresOn = true;
	}
	
	void ScoresOver()
	{
		transform.GetChild(0).renderer.material = nonGlow;
		GetComponent<PaddleMagnet>().paddle.GetComponent<ShockPaddle>().StopShock();
		mainCamera.enabled = true;
		mainCamera.transform.Find("KeyboardGamepadController").gameObject.SetActive(true);
		highScoresCamera.enabled = false;
		highScoresOn = false;
	}

}
