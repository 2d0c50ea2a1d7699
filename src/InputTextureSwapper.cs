/*
 * Shows the mouse-and-keyboard or the gamepad material, depending on which kind of input was last
 * seen. Until any input arrives, the renderer keeps its own material.
 */
using UnityEngine;

public class InputTextureSwapper : MonoBehaviour {

	enum InputType {MouseKeyboard, Gamepad, Null};

	InputType inputType;

	MeshRenderer renderer;

	public Material gamepadMaterial;
	public Material mouseMaterial;

	void Start ()
	{
		renderer = GetComponent<MeshRenderer>();

		inputType = InputType.Null;
	}
	

	void Update ()
	{
		bool wKeyDown = Input.GetKey(KeyCode.W);
		bool aKeyDown = Input.GetKey(KeyCode.A);
		bool sKeyDown = Input.GetKey(KeyCode.S);
		bool dKeyDown = Input.GetKey(KeyCode.D);

		if(wKeyDown || aKeyDown || sKeyDown || dKeyDown)
		{
			inputType = InputType.MouseKeyboard;
		}

		// This check runs after the keys, so when both kinds of input occur in one frame the
		// gamepad material wins.
		if (Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
		{
			inputType = InputType.Gamepad;
		}

		if(inputType == InputType.MouseKeyboard)
		{
			renderer.material = mouseMaterial;
		}
		else if(inputType == InputType.Gamepad)
		{
			renderer.material = gamepadMaterial;
		}
	}
}
