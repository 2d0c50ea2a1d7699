/*
 * A single-use shock source that the player character fires by clicking while inside its trigger.
 * On use it brightens its light, plays its sound and starts a strobe on its own LightEffect.
 * Outside tutorial mode it also starts a room-wide flicker through RoomController. It then writes
 * power-derived values into the character's electrocution timer, target health and voltage total.
 * After use, the prompt icon is removed and further presses are ignored.
 */
using UnityEngine;

public class ElectricDevice : MonoBehaviour {
	
	bool used = false;
	public RoomController roomController;
	public float power = 100f;
	public GameObject lightComponent;
	public GameObject iconPrefab;
	GameObject icon;
	public bool tutorial = false;
	public bool defib;
	public GameObject rotateBone;
	
	// Use this for initialization
	void Start () {
		if(!tutorial)
			roomController = GameObject.Find("Room Controller").GetComponent<RoomController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (defib && !used){
			// The target's y is flattened to zero and replaced with this device's y, so the bone
			// turns only horizontally toward the object named Character.
			rotateBone.transform.LookAt(Vector3.Scale(GameObject.Find("Character").transform.position, new Vector3(1,0,1)) + new Vector3(0,transform.position.y,0));			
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
		if(!used)
		{
			Character character = other.gameObject.GetComponent<Character>();
			if(character){
				if(!icon)
				{
					icon = (GameObject)Instantiate(iconPrefab, transform.position + Vector3.up, Quaternion.identity);
					icon.transform.rotation = Camera.main.transform.rotation;
				}
				if(Input.GetMouseButtonDown(0)||Input.GetButton("Fire1"))
				{
					if(defib)
					{
						Transform movementTransform = rotateBone.transform.Find("Movement").transform;					
						movementTransform.position = movementTransform.position + movementTransform.forward * 0.8f;
					}
					lightComponent.light.intensity = 2;
					lightComponent.light.range = 20f;
					audio.PlayOneShot(audio.clip);
					if(!tutorial)
						roomController.StartEffect(LightEffect.LightEffectEnum.Flicker, power * 0.01f, LightEffect.LightEffectEnum.On);
					lightComponent.GetComponent<LightEffect>().SetType(LightEffect.LightEffectEnum.Strobe, power * 0.01f, LightEffect.LightEffectEnum.Off);
					
					// With the default power of 100, the timer becomes 1 second, both effect calls
					// receive 1, and voltageCharged grows by 100.
					character.electrocutionTimer = power/100f;
					character.electrocutionTimerTarget = character.electrocutionTimer;
					character.targetHealth = power;
					character.voltageCharged += power;
					character.zappedHealth = character.health;
					used = true;
				}
			}
		}
		else
		{
			if(icon)
			{
				Destroy (icon);
				icon = null;
			}
		}
	}
	

}
