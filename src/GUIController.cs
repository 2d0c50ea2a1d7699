/*
 * Survives scene loads and turns the character's charged voltage into a score, passing each
 * increase to ScoreFeed. Once a scene other than Hospital is loaded, it hands the score to that
 * scene's ScoreController, opens the high scores, and destroys itself.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {
		
		public Character character;
		int score;
	ScoreController scoreController;
		ScoreFeed scoreFeed;
		int oldScore = 0;
		
		// Use this for initialization
		void Start () 
		{
				DontDestroyOnLoad(gameObject);
				scoreFeed = GetComponent<ScoreFeed>();
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(Application.loadedLevelName !="Hospital")
			{
				scoreController = GameObject.Find("Score Controller").GetComponent<ScoreController>();
				scoreController.CheckNewScore(score);
				scoreController.gameEnd = true;
				scoreController.highScoreButton.ScoresBegin();
				Destroy(gameObject);
			}
				score = (int)character.voltageCharged;
				if(oldScore!=score)scoreFeed.ChargeEvent(score-oldScore);
				oldScore = score;
				
				
		}
}
