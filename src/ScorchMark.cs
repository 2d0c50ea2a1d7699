/*
 * Destroys its object once it has existed for more than 30 seconds.
 */
using UnityEngine;

public class ScorchMark : MonoBehaviour {

	float timer = 0;

	void Start () {
	
	}
	
	void Update () {
		timer += Time.deltaTime;

		if(timer > 30)
		{
			Destroy(gameObject);
		}
	}
}
