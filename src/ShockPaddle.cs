/*
 * Moves a paddle rig between menu options and plays its shock effect. Start collects the tracked
 * paddles and their lights. Magnetise sets where the rig drifts when idle, Shock locks it onto a
 * position with lights on and particles emitting, and StopShock turns those off so it drifts back.
 * Update eases every position halfway to its target each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShockPaddle : MonoBehaviour {

    /// <summary>
    /// Read by the menu buttons, so a click does nothing while a shock is running.
    /// </summary>
    public bool shocking = false;

    Vector3 shockingposition;

    public ParticleSystem particles1;
    public ParticleSystem particles2;

    List<Light> lights;
    List<Paddle> paddles;
    Vector3 targetMovePosition;

    class Paddle
    {
        public Vector3 originalPosition;
        public GameObject paddle;
    }
	// Use this for initialization
	void Start () {
        // Starting at the current position keeps the rig in place until a magnet sets a target.
        targetMovePosition = transform.position;
        lights = new List<Light>();
        paddles = new List<Paddle>();

        // Each child's child named "Paddle" is tracked; every child of a grandchild is taken as a
        // light.
        foreach ( Transform child in transform)
        {
            Paddle paddle = new Paddle();
            foreach ( Transform subChild in child)
            {
                if ( subChild.name == "Paddle")
                {
                    paddle.paddle = subChild.gameObject;
                    paddles.Add(paddle);
                    paddle.originalPosition = subChild.gameObject.transform.position;
                }
                foreach (Transform subSubChild in subChild)
                {
                    lights.Add(subSubChild.GetComponent<Light>());
                }
                
            }

        }

        foreach (Light light in lights)
        {
            light.enabled = false;
        }
	}

    public void StopShock()
    {
        if ( shocking)
        {
            shocking = false;
            foreach (Light light in lights)
            {
                light.enabled = false;
            }
            particles1.emissionRate = 0f;
            particles2.emissionRate = 0f;
        }
    }

    public void Shock(Vector3 position)
    {
        if (!shocking)
        {
            shockingposition = position;
            shocking = true;

            foreach (Light light in lights)
            {
                light.enabled = true;
            }

            particles1.emissionRate = 1000f;
            particles2.emissionRate = 600f;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Pausing sets timeScale to 0, and some buttons set it to 0.00001, so below 0.5 the
        // particles are stepped 0.1 seconds per frame by hand to keep them moving.
        if ( Time.timeScale < 0.5f)
        {
            particles1.Simulate(0.1f, true, false);
            particles2.Simulate(0.1f, true, false);
        }
        if ( shocking )
        {
            // A factor of 0.5 halves the gap each frame, so 8 units becomes 4 and then 2, and the
            // speed depends on frame rate.
            transform.position = Vector3.Lerp(transform.position, shockingposition, 0.5f);

            foreach (Paddle paddle in paddles)
            {
                Vector3 newOriginal = new Vector3(paddle.originalPosition.x, shockingposition.y, paddle.originalPosition.z);
                // Paddles close in on the shock height with x pulled to 75 percent: an original x
                // of 4 targets 3.
                Vector3 targetPos = Vector3.Scale(newOriginal, new Vector3(0.75f, 1f, 1f));
                paddle.paddle.transform.position = Vector3.Lerp(paddle.paddle.transform.position, targetPos, 0.5f);
            }
        }
        else
        {
            foreach (Paddle paddle in paddles)
            {
                // When idle, paddles return to their original x and z but follow the rig's current
                // height.
                Vector3 newOriginal = new Vector3(paddle.originalPosition.x, transform.position.y, paddle.originalPosition.z);
                paddle.paddle.transform.position = Vector3.Lerp(paddle.paddle.transform.position, newOriginal, 0.5f);
            }
            transform.position = Vector3.Lerp(transform.position, targetMovePosition, 0.5f);
        }
	}

    public void Magnetise(Vector3 position)
    {
        targetMovePosition = position;
    }
}
