/*
 * Places the camera behind the character every frame and turns the character's health and
 * electrocution state into image effects. Character sets contrast and darkening on heartbeats, and
 * Update eases them back toward health-based targets.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	public GameObject CharacterGameObject;

	private Character character;

	public Vector3 cameraOffset = new Vector3(0, 5, -2.81f);
	public Vector3 lookAtOffset = new Vector3(0, 0, 5);

	[HideInInspector] public Vector3 skipOffset = Vector3.zero;

    public Vignetting tunnelVisionScript;
    public ContrastEnhance contrastScript;
    public ScreenOverlay darkeningScript;
	public Bloom bloomScript;

	void Start()
	{
		character = CharacterGameObject.GetComponent<Character>();
	}

	// Update is called once per frame
	void Update()
	{
		contrastScript.intensity = Mathf.Lerp(contrastScript.intensity, 0, 0.1f);

		// The decay rate grows with health. At 100 health and a 0.02 s frame, t is 0.4 per frame.
		skipOffset = Vector3.Lerp(skipOffset, Vector3.zero, character.health / 100f * Time.deltaTime * 20f);

		// Both offsets scale by health/200 + 0.5, so the camera sits at full distance at 100
		// health and at half distance at 0.
		transform.position = CharacterGameObject.transform.position + (cameraOffset * ((character.health / 200f) + 0.5f)) + skipOffset;
		transform.LookAt(CharacterGameObject.transform.position + (lookAtOffset * ((character.health / 200f) + 0.5f)));

		darkeningScript.intensity = Mathf.Lerp(darkeningScript.intensity, (character.health / 100f) * 2, 0.05f);

		if (character.electrocutionTimer > 0)
		{
			// The vignette target is 10 - health/10, which gives 0 at 100 health and 6 at 40
			// health.
			tunnelVisionScript.intensity = Mathf.Lerp(tunnelVisionScript.intensity, 10 - (character.health / 100) * 10, 0.1f);
			tunnelVisionScript.blur = 0;
			bloomScript.bloomIntensity = Mathf.Lerp(bloomScript.bloomIntensity, 2.5f, 0.1f);
		}
		else
		{
			tunnelVisionScript.intensity = Mathf.Lerp(tunnelVisionScript.intensity, 10 - (character.health / 100) * 10, 0.1f);
			tunnelVisionScript.blur = 0f;
			bloomScript.bloomIntensity = Mathf.Lerp(bloomScript.bloomIntensity, 0f, 0.1f);
		}
	}
}
