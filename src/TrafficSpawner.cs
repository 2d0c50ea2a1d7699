/*
 * Every 2 to 3 seconds, spawns a random prefab from doctor, offset by up to one unit along world
 * z, and parents it to this object so it moves with the spawner.
 */
using UnityEngine;

public class TrafficSpawner : MonoBehaviour {
	
	float timer = 0;
	public GameObject[] doctor;
	
	float spawnInterval = 0.5f;		
	
	// Use this for initialization
	void Start () {
		spawnInterval = Random.value + 2;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		
		if(timer>spawnInterval)
		{
			timer = 0;
			spawnInterval = Random.value+2;
			GameObject spawn = (GameObject)Instantiate(doctor[Random.Range(0, doctor.Length)], transform.position + new Vector3(0,0,(Random.value-0.5f)*2), transform.rotation);
			spawn.transform.parent = gameObject.transform;
		}
	}
}
