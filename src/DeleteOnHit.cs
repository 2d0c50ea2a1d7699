/*
 * Destroys its own object when a collider carrying a Character enters its trigger.
 */
using UnityEngine;

public class DeleteOnHit : MonoBehaviour {

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.GetComponent<Character>())
		{
			Destroy(gameObject);
		}
	}
}
