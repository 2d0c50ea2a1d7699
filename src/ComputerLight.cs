/*
 * Switches its assigned light on or off when Room broadcasts the matching message.
 */
using UnityEngine;

public class ComputerLight : MonoBehaviour
{
	public Light computerLight;

	void TurnLightsOff()
	{
		computerLight.enabled = false;
	}

	void TurnLightsOn()
	{
		computerLight.enabled = true;
	}
}
