/*
 * Drives a cart straight ahead at a fixed speed until an ambulance's collider enters its trigger,
 * after which the cart is released to physics and tipped over once.
 */
using UnityEngine;

public class Cart : MonoBehaviour 
{
	bool alive = true;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(alive)
			rigidbody.velocity = transform.forward * 7.5f;
	}
	
	void FallOver()
	{
		if(alive)
		{
			alive = false;
			rigidbody.constraints = RigidbodyConstraints.None;
			rigidbody.useGravity = true;
			rigidbody.mass = 10;
			
			rigidbody.AddForce(Vector3.up * 5f, ForceMode.Impulse);	
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Ambulance>())FallOver();
	}
}
