/*
 * Runs the player character. In its normal state it turns key and axis input into a velocity
 * scaled by speed boosts, health and guard slowdown, drains health and plays a heartbeat whose
 * rhythm and skipped beats depend on health, pushing effects to CameraScript. While
 * electrocutionTimer is zero or above it stands still, leaves one scorch decal and eases health
 * toward a clamped goal. Hitting anything named Ambulance or Cart makes it fall over, after which
 * health drains fast until the main menu loads. A non-controllable copy loses its model and drifts
 * forward.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
	public GameObject cameraObject;
	public bool controllable;
	public GameObject scorchDecal;
	public float distanceTravelled = 0;
	public float voltageCharged = 0;
	public int patientsTackled = 0;

    public GameObject model;

	public float speed;
	[HideInInspector] public float timeAlive = 0;

	Vector3 movementVector = Vector3.zero;

	AudioSource audioSource;

	public AudioClip vinylSound;
	public AudioClip carpetSound;
	public enum Footstep { Vinyl, Carpet }
	public Footstep footstep = Footstep.Vinyl;

	public ParticleSystem speedParticles;

	public float targetHealth;

	public float health = 100f;
	public float zappedHealth;
	public float electrocutionTimer = -5f;
	public float electrocutionTimerTarget = -5f;
	public float electricParticleTimer = -3f;

	float defaultSpeed = 7;

	float beatGap;
	float contractionGap;

	public Animation animation;

	public GameObject[] electrocutionParticles;

	public GameObject animationModel;

	[HideInInspector] public bool skip;

	float beatGapMax;
	float contractionGapMax;

	bool beating = false;

	public float characterTimer = 0;

	float skipCounter = 0;

	public float guardSlowdown = 1;

	//tacklin
	float tackleTimer = 0;
	public float tackleCooldown = 0;

	//safe spot check
	bool safeTackleFrame = false;
	/// <summary>
	/// Counts Patient triggers currently overlapping the character, and safeTackleFrame stays set
	/// while any remain.
	/// </summary>
	int patientCount = 0;

	public List<SpeedBoost> speedBoosts;
	List<SpeedBoost> deadBoosts;
	public class SpeedBoost
	{
		public float boost;
		public float timer;
	}

	/// <summary>
	/// Tracks which footstep clip is loaded (0 none, 1 vinyl, 2 carpet), so a clip restarts only
	/// when the surface changes or after stopping.
	/// </summary>
	int footPlaying = 0;

	public bool alive = true;
	public bool ghost = false;

	bool scorchMark = false;

	void Start()
	{
		deadBoosts = new List<SpeedBoost>();

		speedBoosts = new List<SpeedBoost>();

		audioSource = GetComponent<AudioSource>();

		beatGapMax = 0.3f;
		contractionGapMax = beatGapMax * 0.4f;

		beatGap = beatGapMax;
		contractionGap = contractionGapMax;

		if (!controllable)
		{
			Destroy(model);
		}
		else
		{
			// Push plays on layer 10, blended and limited by AddMixingTransform to hip and its
			// children. Tackle toggles it.
			mixAnimation = animation["Push"];
			mixAnimation.weight = 1;
			mixAnimation.wrapMode = WrapMode.Loop;
			mixAnimation.layer = 10;
			mixAnimation.blendMode = AnimationBlendMode.Blend;
			mixAnimation.AddMixingTransform(hip);
			mixAnimation.enabled = mixAnimationEnabled;
		}
	}

	public Transform hip;
	AnimationState mixAnimation;

	bool mixAnimationEnabled = false;

	void Update()
	{
		if (controllable)
		{
			if (alive)
			{
				// Keeps the furthest forward z reached, offset by 10. Reaching z 25 records 15,
				// and walking back never lowers it.
				distanceTravelled = Mathf.Max(transform.position.z - 10, distanceTravelled);
				timeAlive += Time.deltaTime;

				if (electrocutionTimer < 0)
				{
					scorchMark = false;

					float maxBoost = 0;
					float minBoost = 0;

					// Only boosts with time left count, and the largest wins rather than stacking.
					// Expired boosts are removed after the loop because removing from a list
					// inside its foreach would throw.
					foreach (SpeedBoost boost in speedBoosts)
					{
						if (boost.timer > 0)
						{
							if (boost.boost > maxBoost)
							{
								maxBoost = boost.boost;
							}

							boost.timer -= Time.deltaTime;

							if (boost.boost < minBoost)
							{
								minBoost = boost.boost;
							}
						}

						if (boost.timer < 0)
						{
							deadBoosts.Add(boost);
						}
					}

					foreach (SpeedBoost boost in deadBoosts)
					{
						speedBoosts.Remove(boost);
					}

					deadBoosts.Clear();
					if(tackleCooldown > 0)
					{
						speedBoosts.Clear();
					}

					speed = defaultSpeed + maxBoost;

					if (maxBoost > 0)
					{
						// Emission grows with the boost share. A 3.5 boost gives speed 10.5, and
						// 1000 * 0.5 = 500 particles per second.
						speedParticles.emissionRate = 1000 * ((speed / defaultSpeed) - 1);
					}
					else
					{
						speedParticles.emissionRate = 0;
					}

					electricParticleTimer -= Time.deltaTime;

					foreach (GameObject electricity in electrocutionParticles)
					{
						// Lerp clamps t, so emission stays at 250 for about a second after an
						// electrocution ends and then fades to 0 over the next second.
						electricity.particleSystem.emissionRate = Mathf.Lerp(0, 250, electricParticleTimer);
					}

					movementVector += transform.forward * (Input.GetKey(KeyCode.W) ? 1 : 0);
					movementVector += transform.forward * (Input.GetKey(KeyCode.S) ? -1 : 0);

					movementVector += transform.right * (Input.GetKey(KeyCode.A) ? -1 : 0);
					movementVector += transform.right * (Input.GetKey(KeyCode.D) ? 1 : 0);

					// Axis input adds in world X and Z, unlike the keys, which follow the
					// character's own axes.
					movementVector += new Vector3(Input.GetAxis("Horizontal"), 0, 0);
					movementVector += new Vector3(0, 0, Input.GetAxis("Vertical"));

					if (movementVector.magnitude > 0)
					{
						if (footstep == Footstep.Vinyl && footPlaying != 1)
						{
							model.audio.Stop();
							model.audio.clip = vinylSound;
							model.audio.Play();
							footPlaying = 1;
						}
						else if (footstep == Footstep.Carpet && footPlaying != 2)
						{
							model.audio.Stop();
							model.audio.clip = carpetSound;
							model.audio.Play();
							footPlaying = 2;
						}

						movementVector.Normalize();

						// Normalizing first keeps diagonals from being faster. Speed 7 at 50
						// health gives 3.5 units per second.
						movementVector *= speed * (health / 100f) * guardSlowdown;

						// Guard slowdown recovers at 3 per second, but only while moving, so 0.4
						// returns to 1 in 0.2 s.
						guardSlowdown += Time.deltaTime * 3;
						if (guardSlowdown > 1)
						{
							guardSlowdown = 1;
						}

						rigidbody.velocity = movementVector;

						if (maxBoost > 0)
						{
							speedParticles.emissionRate = 1000 * ((speed / defaultSpeed) - 1);
						}
						else
						{
							speedParticles.emissionRate = 0;
						}

						if (rigidbody.velocity.magnitude > 0)
						{
							model.transform.rotation = Quaternion.Slerp(model.transform.rotation, Quaternion.LookRotation(movementVector), Time.deltaTime * 10);
						}

						animation.Blend("Walk", 1, 0.5f);
						animation["Walk"].speed = movementVector.magnitude;

						model.audio.pitch = movementVector.magnitude* Time.deltaTime* 20f;
						model.audio.loop = true;
					}
					else
					{
						model.audio.Stop();
						footPlaying = 0;

						speedParticles.emissionRate = 0;

						animation.Blend("Idle", 1, 0.1f);
						rigidbody.velocity = Vector3.zero;
					}

					movementVector = Vector3.zero;

					// Health drains 4 per second, which empties a full bar in 25 s.
					health -= Time.deltaTime * 4;
					
					if(health < 0)
					{
						Application.LoadLevel("MainMenu");
					}

					// Lower health slows the heart. The gap is 0.3 s at 100 health, 0.65 s at 50
					// and 1 s at 0, and the second sound follows after 40% of that gap.
					beatGapMax = Mathf.Lerp(1, 0.3f, health / 100f);
					contractionGapMax = beatGapMax * 0.4f;

					skipCounter += Time.deltaTime;
					if (skipCounter > 0.5f)
					{
						skipCounter -= 0.5f;
						// Every half second a beat may be skipped with chance 1 - health/50. That
						// never happens at 50 health or above, and happens half the time at 25.
						if (Random.value * 100 > health * 2)
						{
							skip = true;
						}
					}

					beatGap -= Time.deltaTime;
					if (beatGap < 0)
					{
						beating = true;
						beatGap += beatGapMax;

						if (!skip)
						{
							// A beat sets contrast to -1 for CameraScript to ease back to 0. A
							// skipped beat instead drops the darkening intensity to 0 and consumes
							// the skip flag.
							cameraObject.GetComponent<CameraScript>().contrastScript.intensity = -1;
							audioSource.PlayOneShot(audioSource.clip);
						}
						else
						{
							cameraObject.GetComponent<CameraScript>().darkeningScript.intensity = 0;
							skip = false;
						}
						contractionGap = contractionGapMax;
					}

					if (beating)
					{
						contractionGap -= Time.deltaTime;
						if (contractionGap < 0)
						{
							beating = false;

							if (!skip)
							{
								audioSource.PlayOneShot(audioSource.clip);	
							}
							else
							{
								cameraObject.GetComponent<CameraScript>().darkeningScript.intensity = 0;
								skip = false;
							}
						}
					}
				}
				else
				{
					model.audio.Stop();
					footPlaying = 0;

					// Only one decal is left per electrocution, because scorchMark resets only
					// once the timer is negative again. The decal is flattened to floor level plus
					// 0.1.
					if (!scorchMark)
					{
						Instantiate(scorchDecal, Vector3.Scale(transform.position, new Vector3(1, 0, 1)) + (Vector3.up * 0.1f), model.transform.rotation);
						scorchMark = true;
					}

					speedParticles.emissionRate = 0;

					animation.Play("Zapped");

					animation["Zapped"].speed = 1;

					foreach (GameObject electricity in electrocutionParticles)
					{
						electricity.particleSystem.emissionRate = Mathf.Lerp(0, 250, electricParticleTimer);
					}

					electrocutionTimer -= Time.deltaTime;
					electricParticleTimer = electrocutionTimer + 2f;
					// t is the share of electrocution time left, so health reaches the clamped
					// goal as the timer reaches 0. With a 2 s target and 1 s left, health moves
					// halfway to the goal that frame.
					health = Mathf.Lerp(Mathf.Clamp(targetHealth + zappedHealth, 0, 100), health, electrocutionTimer / electrocutionTimerTarget);
					rigidbody.velocity = Vector3.zero;
				}	

				if (!safeTackleFrame)
				{
					// Middle mouse starts a 5 s cooldown only while no patient overlaps and the
					// previous cooldown has run below 0.
					if (Input.GetMouseButtonDown(2) && tackleCooldown < 0)
					{
						tackleCooldown = 5;
					}
				}

				if (tackleCooldown >= 0)
				{
					tackleCooldown -= Time.deltaTime;
				}
			}
			else
			{
				// Once fallen, health drains 40 per second, so a full bar lasts 2.5 s.
				health -= Time.deltaTime * 40;
				if (health < 0)
				{
					Application.LoadLevel("MainMenu");
				}
			}
		}
		else
		{
			rigidbody.isKinematic = true;
			transform.position += Vector3.forward * Time.deltaTime;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.GetComponent<Patient>())
		{
			patientCount += 1;
			safeTackleFrame = true;
		}

		if (other.gameObject.name.Contains("Ambulance"))
		{
			Application.LoadLevel("MainMenu");
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<Patient>())
		{
			patientCount -= 1;
		}

		// This check runs on every exit, so any trigger exit clears the flag once no patient
		// remains.
		if (patientCount <= 0)
		{
			safeTackleFrame = false;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		//IF I RUN INTO THE AMBULANCE EXPLODE!!
		if (collision.collider.gameObject.name.Contains("Ambulance"))
		{
			FallOver();
		}

		if (collision.collider.gameObject.name.Contains("Cart"))
		{
			FallOver();
		}
	}

	/// <summary>
	/// Ends control, and Update then takes the not-alive branch. Freed constraints, gravity and a
	/// 0.25 mass let physics topple the body.
	/// </summary>
	void FallOver()
	{
		alive = false;

		model.transform.Rotate(-25, 0, 0);

		animation["Fetal"].speed = 1;
		animation.Play("Fetal");

		rigidbody.constraints = RigidbodyConstraints.None;
		rigidbody.useGravity = true;
		rigidbody.mass = 0.25f;
	}

	/// <summary>
	/// Each call switches the hip-masked Push layer on or off, plays Push at triple speed and
	/// counts the tackle.
	/// </summary>
	public void Tackle()
	{
		mixAnimation.enabled = !mixAnimation.enabled;
		animation["Push"].speed = 3;
		animation.Play("Push");
		patientsTackled += 1;
	}
}
