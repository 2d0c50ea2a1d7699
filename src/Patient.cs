/*
 * Drives a crowd NPC that either wanders or, when guard is set, chases the object named Character.
 * A wanderer picks a fresh random heading every second. A guard walks toward the character when
 * farther than 2 units; within 1 unit it stops, plays its push animation and zeroes the
 * character's guardSlowdown. While a non-ghost character stands in its trigger an icon floats
 * above it, and right-click or Fire2 tackles: a guard adds a short electrocution and 20 volts,
 * while a wanderer grants a 1-second speed boost. Tackling, or hitting a cart or ambulance, calls
 * FallOver, which hands the body to physics.
 */
using UnityEngine;

public class Patient : MonoBehaviour {
	float newDirectionTimer = 0;
	
	Vector3 movementVector = Vector3.zero;
	bool alive = true;
	int pushHits = 0;
	
	public Animation animation;
	public GameObject model;
	
	public bool guard;
	
	public GameObject iconPrefab;
	GameObject icon;
	
	GameObject character;
	
	Vector2 move = Vector3.zero;
	
	
	// Use this for initialization
	void Start () {
		character = GameObject.Find("Character");
		animation["Walk"].speed = 0.75f;
		
		animation["Walk"].wrapMode = WrapMode.Loop;
		animation.Blend("Walk");
	}

	void Update() {
		// Objects more than 100 units above or below the origin are destroyed.
		if(transform.position.y>100 || transform.position.y < -100)Destroy(gameObject);
		if(alive)ManualUpdate ();
	}
	
	void ManualUpdate () {
		if(transform.position.y>100 || transform.position.y < -100)Destroy(gameObject);
		
		if(!guard)
		{
			//Move randomly in some direction.
			
			if(newDirectionTimer<0){
				// The timer starts at 0, so the first frame keeps the zero move; a heading is
				// chosen on the next frame and then about once per second.
				move = Random.insideUnitCircle.normalized;
				newDirectionTimer = 1;
			}
			newDirectionTimer-=Time.deltaTime;
			
			movementVector = new Vector3(move.x, 0, move.y);
			
			// The factor includes Time.deltaTime: at 60 fps it is 100/60, about 1.67 units per
			// second, and the speed changes with frame time.
			rigidbody.velocity = movementVector*Time.deltaTime*100;
			if(movementVector.magnitude>0)model.transform.rotation = Quaternion.Slerp(model.transform.rotation, Quaternion.LookRotation(movementVector), 0.25f);
			
		}else
		{
				if(Vector3.Distance(character.transform.position, transform.position)<1){
					character.GetComponent<Character>().guardSlowdown = 0;
					rigidbody.velocity = Vector3.zero;
					animation.Play("Push");
					animation["Push"].speed = 2;
				}
				
				if(Vector3.Distance(character.transform.position, transform.position)>2){
					
					// Scaling by (1,0,1) drops the vertical offset, so the guard steers only on
					// the ground plane.
					movementVector = Vector3.Scale(character.transform.position - transform.position, Vector3.one - Vector3.up).normalized;
					
					rigidbody.velocity = movementVector*Time.deltaTime*400;
					model.transform.rotation = Quaternion.Slerp(model.transform.rotation, Quaternion.LookRotation(movementVector), 0.25f);
					animation["Walk"].speed = movementVector.magnitude;
					
					animation.Play("Walk");
				}		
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
			if(character&&!character.ghost){
				if(!icon)
				{
					icon = (GameObject)Instantiate(iconPrefab, transform.position + Vector3.up*2, Quaternion.identity);
					icon.transform.rotation = Camera.main.transform.rotation;
					icon.transform.parent = gameObject.transform;
				}
				if(Input.GetMouseButtonDown(1)||Input.GetButton("Fire2"))
				{
					if(guard)
					{
						pushHits ++;
						if(pushHits > -1)
						{
							if(character.alive)
							{
								character.electrocutionTimer = 0.2f;
								character.electrocutionTimerTarget = character.electrocutionTimer;
								// Target health goes to 20 above current health and voltageCharged
								// grows by 20; ElectricDevice writes to these same fields on use.
								character.targetHealth = character.health+20;
								character.voltageCharged += 20f;
								audio.PlayOneShot(audio.clip);
								character.Tackle();
								FallOver();
							}
						}
					}else {
						if(character.alive)
						{
							Character.SpeedBoost speedBoost = new Character.SpeedBoost();
							speedBoost.boost = 5f;
							speedBoost.timer = 1f;
							character.speedBoosts.Add(speedBoost);
			
							character.Tackle();
							FallOver();
						}
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// Ambulances are matched by name; the trigger or the collision, whichever comes first while
	/// alive, calls FallOver.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name.Contains("Ambulance") && alive)FallOver();
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.gameObject.name.Contains("Cart") && alive)
		{
			FallOver();
		}
		if(collision.collider.gameObject.name.Contains("Ambulance") && alive)FallOver ();
	}
	
	void FallOver(){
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
