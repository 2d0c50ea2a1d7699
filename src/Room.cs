/*
 * Lights a room only while the character is inside it, and switches footsteps to carpet there and
 * back to vinyl on leaving. TurnLightsOn and TurnLightsOff are broadcast to this object and all
 * its descendants, where ComputerLight answers them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Room : MonoBehaviour
{
	List<Light> lightComponents;

	void Start()
	{
		lightComponents = new List<Light>();
		// Only lights on direct children are gathered, and deeper descendants are not.
		foreach (Transform child in transform)
		{
			Light lightComponent = child.GetComponent<Light>();
			if (lightComponent)
			{
				lightComponents.Add(lightComponent);
				lightComponent.enabled = false;
			}
		}
		Invoke("SetLightsOff", 0.05f);
	}

	void SetLightsOff()
	{
		// DontRequireReceiver stops objects without a handler from raising an error.
		BroadcastMessage("TurnLightsOff", SendMessageOptions.DontRequireReceiver);
		foreach (Light lightComponent in lightComponents)
		{
			lightComponent.enabled = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		Character player = other.GetComponent<Character>();
		if (player)
		{
			player.footstep = Character.Footstep.Carpet;

			BroadcastMessage("TurnLightsOn", SendMessageOptions.DontRequireReceiver);
			foreach (Light lightComponent in lightComponents)
			{
				lightComponent.enabled = true;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		Character player = other.GetComponent<Character>();
		if (player)
		{
			player.footstep = Character.Footstep.Vinyl;
			BroadcastMessage("TurnLightsOff", SendMessageOptions.DontRequireReceiver);
			foreach (Light lightComponent in lightComponents)
			{
				lightComponent.enabled = false;
			}
		}
	}
}
