using UnityEngine;

public class Ambulance : MonoBehaviour 
{
	public Animation anim;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Velocity is set every frame, so collisions never slow the ambulance down.
		rigidbody.velocity = transform.forward * 14.5f;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Hitting a doctor or patient plays the collision animation; hitting the player opens the
		// doors.
		if(collision.collider.gameObject.GetComponent<Doctor>()|| collision.collider.gameObject.GetComponent<Patient>())anim.Play("Collision");
		if(collision.collider.gameObject.GetComponent<Character>())anim.Play("Doors");
	}
}
