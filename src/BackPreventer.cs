using UnityEngine;

public class BackPreventer : MonoBehaviour {

	public GameObject player;
	float minZ = -5;

	Vector3 originalPosition = Vector3.zero; 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// minZ only ever grows, so this object trails ten units behind the player's furthest z and
		// never moves back.
		if(minZ < player.transform.position.z - 10)
			minZ = player.transform.position.z - 10;
		
		transform.position = originalPosition + new Vector3(0,0,minZ);
	}
}
