/*
 * Shows a running volts total on a TextMesh; each ChargeEvent adds to it and doubles the text
 * size, which then eases back toward normal by 10% each frame.
 */
using UnityEngine;

public class ScoreFeed : MonoBehaviour {
	
	public float score = 0;
	public float scoreIncrease;
	public TextMesh scoreTextMesh;
	
	float scoreScaler = 1;
	
	// Update is called once per frame
	void Update () {
		scoreScaler = Mathf.Lerp(scoreScaler,1,0.1f);
		DrawScoreFeed();
	}
	
	public void ChargeEvent(int scoreIncrease){
		score += scoreIncrease;
		scoreScaler = 2;
	}
	
	void DrawScoreFeed(){
		scoreTextMesh.text = score.ToString() + " VOLTS";
		scoreTextMesh.transform.localScale = (Vector3.one*scoreScaler)*0.15f;
	}
}
