using UnityEngine;

public class NPCDeleter : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Ambulances pass through and are left in place; any other object that enters is
		// destroyed.
		if(!other.gameObject.GetComponent<Ambulance>())Destroy (other.gameObject);
	}
}
