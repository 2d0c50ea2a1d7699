/*
 * Spawns NPCs around this moving object while the player is controllable. For every 5 units
 * travelled it spawns a patient, or a guard with 5% chance. On a timer it spawns a cart or an
 * ambulance, and both the interval and the odds depend on player.timeAlive.
 */
using UnityEngine;

public class NPCSpawner : MonoBehaviour {
	
	public GameObject patient;
	public GameObject cart;
	public GameObject guard;
	public GameObject ambulance;
	public Character player;
	
	float distanceTravelled;
	Vector3 oldPosition;
	
	float cartTimer = 0;
	float cartTimerLimit;
	
	// Use this for initialization
	void Start () {
		cartTimerLimit = 10f+Random.value*10f;
		oldPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(player.controllable)
		{
			
		distanceTravelled += Vector3.Distance(oldPosition, transform.position);
		while(distanceTravelled>5)
		{
			distanceTravelled -= 5;
			if(Random.value>0.95f ){
				Instantiate(guard, transform.position + Vector3.Scale(Random.insideUnitSphere, new Vector3(3,0,3)),transform.rotation);
			}
			else {
				Instantiate(patient, transform.position + Vector3.Scale(Random.insideUnitSphere, new Vector3(3,0,3)),transform.rotation);
			}
		}
		oldPosition = transform.position;
		cartTimer += Time.deltaTime;
		if(cartTimer>cartTimerLimit)
		{
			cartTimer = 0;
			// At timeAlive 0 the next interval is 10 seconds, at 60 it is 10/2 = 5, and from 540
			// on it is held at the clamp's lower bound of 1.
			float improveFactor = (1/ ((player.timeAlive+60)/60));
			cartTimerLimit = 10*improveFactor;
			cartTimerLimit = Mathf.Clamp(cartTimerLimit, 1, 10);
			// The cart chance is 0.90 at timeAlive 0 and 0.85 at 40; from 720 on it is 0 or less,
			// so only ambulances spawn.
			if(Random.value<0.95f-0.05f*((player.timeAlive+40)/40))
			{
				Instantiate(cart, transform.position + Vector3.Scale(Random.insideUnitSphere, new Vector3(2,0,2)),transform.rotation);
			}
			else
			{
				Instantiate(ambulance, transform.position - Vector3.up + Vector3.forward*25,transform.rotation);
			}
		}
		}
	}
}
