/*
 * Builds an endless corridor as a linked list of Corridor segments, each placed 5 units ahead of
 * the previous one, running from firstCorridor to lastCorridor. Start lays out 14 segments. After
 * that, each time the character enters this trigger, one segment is appended, the oldest is
 * destroyed with its rooms and the trigger moves 5 units on, so the count stays at 14. Every third
 * segment after the first three is a door or traffic corridor. StartEffect pushes a light effect
 * to every live segment's spotlight.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomController : MonoBehaviour
{
	public Character character;

	public GameObject powerboxPrefab;
	public GameObject defibPrefab;

	/// <summary>
	/// One segment: its instantiated object, the next segment toward the far end and the side rooms
	/// spawned beside it.
	/// </summary>
	public class Corridor
	{
		public GameObject corridor;
		public Corridor nextCorridor;
		public List<GameObject> rooms;
	}

	public GameObject lastGeneratedSection;

	public Corridor lastCorridor;

	public Corridor firstCorridor;

	public GameObject[] blankCorridors;
	public GameObject leftRoomDoorCorridor;
	public GameObject rightRoomDoorCorridor;
	public GameObject bothRoomDoorCorridor;
	public GameObject trafficCorridor;
	public GameObject endRoom;
	public GameObject roomParent;
	public GameObject[] leftRooms;
	public GameObject[] rightRooms;

	bool runTime = false;
	/// <summary>
	/// Counts calls since the last special corridor, and Generate builds one when this reaches 3.
	/// </summary>
	int generateRoom = 0;

	public bool endSpawned = false;

	void Start()
	{
		lastCorridor = new Corridor();
		lastCorridor.corridor = (GameObject)Instantiate(blankCorridors[Random.Range(0, blankCorridors.Length)], Vector3.zero, Quaternion.identity);

		firstCorridor = lastCorridor;

		Generate(lastCorridor);

		for (int i = 0; i < 12; i += 1)
		{
			Generate(lastCorridor);
		}

		// Set only after the initial layout, so those first calls destroy nothing.
		runTime = true;
	}

	void Update()
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.GetComponent<Character>() && !endSpawned)
		{
				Generate(lastCorridor);
				transform.position += new Vector3(0, 0, 5);
		}
	}

	void GenerateEndRoom(Corridor corridor)
	{
	 	Vector3 position = corridor.corridor.transform.position + (corridor.corridor.transform.forward * 5);
		Quaternion rotation = corridor.corridor.transform.rotation;

		Instantiate(endRoom, position, rotation);
	}

	void Generate(Corridor corridor)
	{
		if (generateRoom == 3)
		{
			// The chances are left door 30%, right door 30%, both doors 20% and traffic 20%.
			float value = Random.value;

			if (value < 0.3f)
			{
				lastCorridor = GenerateCorridor(corridor, leftRoomDoorCorridor);

				if (character.controllable)
				{
					// Rooms sit 6 units to the side and are parented to the corridor, so they are
					// destroyed with it. They are built only for a controllable character.
					GenerateRoomLeft(lastCorridor, lastCorridor.corridor.transform.position + (lastCorridor.corridor.transform.right * -6));
				}
			}
			else if (value < 0.6f)
			{
				lastCorridor = GenerateCorridor(corridor, rightRoomDoorCorridor);

				if (character.controllable)
				{
					GenerateRoomRight(lastCorridor, lastCorridor.corridor.transform.position + (lastCorridor.corridor.transform.right * 6));
				}
			}
			else if (value < 0.8f)
			{
				lastCorridor = GenerateCorridor(corridor, bothRoomDoorCorridor);
				if (character.controllable)
				{
					GenerateRoomRight(lastCorridor, lastCorridor.corridor.transform.position + (lastCorridor.corridor.transform.right * 6));
					GenerateRoomLeft(lastCorridor, lastCorridor.corridor.transform.position + (lastCorridor.corridor.transform.right * -6));
				}
			}
			else if(value < 1)
			{
				lastCorridor = GenerateCorridor(corridor, trafficCorridor);
			}

			// Reset to 0 and then raised to 1 below, so two blank corridors come before the next
			// special one.
			generateRoom = 0;
		}
		else
		{
			lastCorridor = GenerateCorridor(corridor, blankCorridors[Random.Range(0, blankCorridors.Length)]);
		}

		generateRoom += 1;

		if (runTime)
		{
			// The oldest object goes with its child rooms, powerboxes and defibs, and its Corridor
			// record is simply dropped from the list.
			Corridor destroyedCorridor = firstCorridor;
			firstCorridor = firstCorridor.nextCorridor;
			Destroy(destroyedCorridor.corridor);
		}
	}

	Corridor GenerateCorridor(Corridor corridor, GameObject prefab)
	{
		Corridor newCorridor = new Corridor();
		Vector3 position = corridor.corridor.transform.position + (corridor.corridor.transform.forward * 5);
		Quaternion rotation = corridor.corridor.transform.rotation;

		newCorridor.corridor = (GameObject)Instantiate(prefab, position, rotation);
		newCorridor.corridor.transform.parent = roomParent.transform;

		if (Random.value > 0.5f)
		{
		}

		// The spawn chance is 40 / (timeAlive + 40): certain at the start, 50% after 40 s alive
		// and 25% after 120 s. A segment also needs a PowerboxSpawn child to get one.
		if (Random.value < (1f / ((character.timeAlive + 40) / 40)))
		{
			Transform powerboxSpawn = newCorridor.corridor.transform.Find("PowerboxSpawn");
			if (powerboxSpawn)
			{
				GameObject powerbox = (GameObject)Instantiate(powerboxPrefab, powerboxSpawn.position, powerboxSpawn.rotation);
				powerbox.transform.parent = newCorridor.corridor.transform;
			}
		}

		corridor.nextCorridor = newCorridor;

		newCorridor.rooms = new List<GameObject>();

		return newCorridor;
	}

	void GenerateRoomLeft(Corridor corridor, Vector3 position)
	{
		GameObject room = (GameObject)Instantiate(leftRooms[Random.Range(0, leftRooms.Length)], position, Quaternion.identity);
		corridor.rooms.Add(room);

		room.transform.parent = corridor.corridor.transform;

		if (Random.value < (1f / ((character.timeAlive + 40) / 40)))
		{
			// Uses the same falling chance as powerboxes, and a room without a DefibSpawn child
			// gets no defib.
			Transform defibSpawn = room.transform.Find("DefibSpawn");
			if (defibSpawn)
			{
				GameObject defib = (GameObject)Instantiate(defibPrefab, defibSpawn.position, defibSpawn.rotation);
				defib.transform.parent = room.transform;
			}
		}
	}

	void GenerateRoomRight(Corridor corridor, Vector3 position)
	{
		GameObject room = (GameObject)Instantiate(rightRooms[Random.Range(0, rightRooms.Length)], position, Quaternion.identity);
		corridor.rooms.Add(room);

		room.transform.parent = corridor.corridor.transform;

		if (Random.value < (1f / ((character.timeAlive + 40) / 40)))
		{
			Transform defibSpawn = room.transform.Find("DefibSpawn");
			if (defibSpawn)
			{
				GameObject defib = (GameObject)Instantiate(defibPrefab, defibSpawn.position, defibSpawn.rotation);
				defib.transform.parent = room.transform;
			}
		}
	}

	public void StartEffect(LightEffect.LightEffectEnum effect, float time, LightEffect.LightEffectEnum _alternate)
	{
		var currentCorridor = firstCorridor;
		// Each segment needs a Spotlight child with a LightEffect, or Find or GetComponent returns
		// null and the call throws.
		currentCorridor.corridor.transform.Find("Spotlight").gameObject.GetComponent<LightEffect>().SetType(effect, time, _alternate);

		while (currentCorridor.nextCorridor != null)
		{
			currentCorridor = currentCorridor.nextCorridor;
			currentCorridor.corridor.transform.Find("Spotlight").gameObject.GetComponent<LightEffect>().SetType(effect, time, _alternate);
		}
	}
}
