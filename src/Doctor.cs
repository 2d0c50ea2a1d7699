/*
 * Moves a walking figure forward while alive and lets the player character knock it down. While a
 * non-ghost character stays in its trigger, an icon floats above it; a right-click or Fire2 gives
 * the character a 3-second speed boost, tackles, and drops this figure. Colliding with anything
 * named Cart, or a trigger from anything named Ambulance, also drops it. FallOver hands the body
 * to physics and stops the walking and the input handling.
 */
using UnityEngine;

public class Doctor : MonoBehaviour {
	bool alive = true;
	public GameObject iconPrefab;
	GameObject icon;
	
	public GameObject model;
	public Animation animation;
	
	// Update is called once per frame
	void Update () {
		if(alive)
		{
			rigidbody.velocity = transform.forward * 2.5f;
			animation.Blend("Walk");
			animation["Walk"].speed = 2;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		Character character = other.GetComponent<Character>();
		if(character)
		{
			if(icon)
			{
				Destroy (icon);
				icon = null;
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(alive)
		{
			Character character = other.GetComponent<Character>();
			if(character && !character.ghost){
				// The icon only appears for a controllable character, but the input check below
				// runs for any non-ghost character in the trigger.
				if(!icon && character.controllable)
				{
					icon = (GameObject)Instantiate(iconPrefab, transform.position + Vector3.up*2, Quaternion.identity);
					icon.transform.rotation = Camera.main.transform.rotation;
					icon.transform.parent = gameObject.transform;
				}
				if(Input.GetMouseButtonDown(1)||Input.GetButton("Fire2"))
				{
					Character.SpeedBoost speedBoost = new Character.SpeedBoost();
					speedBoost.boost = 5;
					speedBoost.timer = 3;
					character.speedBoosts.Add(speedBoost);

					character.Tackle();
					FallOver();
					Destroy(icon);
					icon = null;
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.gameObject.name.Contains("Cart") && alive)
		{
			FallOver();
		}
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name.Contains("Ambulance") && alive)FallOver();
	}
	
	void FallOver()
	{
		Destroy(icon);
		icon = null;
		alive = false;
		model.transform.Rotate(-25,0,0);
		animation["Fetal"].speed = 1;
		animation.Play("Fetal");
		rigidbody.constraints = RigidbodyConstraints.None;
		rigidbody.useGravity = true;
		rigidbody.mass = 0.25f;
	}
}
