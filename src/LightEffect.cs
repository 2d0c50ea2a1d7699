/*
 * Drives a light through strobe, flicker, on and off effects. SetType starts an effect for a set
 * time, after which Update switches to the alternate effect and keeps it until SetType is called
 * again.
 */
using UnityEngine;

public class LightEffect : MonoBehaviour
{
	float originalIntensity;
	
	public enum LightEffectEnum { Strobe, Flicker, On, Off }

	public LightEffectEnum lightEffect = LightEffectEnum.On;

	float targetIntensity = 1;

	float timer;
	public LightEffectEnum alternate;

	Light lightComp;

	float strobeTimer;
	float strobeTimerMax = 0.05f;

	bool setOn;

	void Start()
	{
		lightComp = light;

		originalIntensity = light.intensity;
	}

	void Update()
	{
		if (timer < 0)
		{
			lightEffect = alternate;
		}
		else
		{
			timer -= Time.deltaTime;
		}

		if(lightEffect == LightEffectEnum.Strobe)
		{
			setOn = false;

			strobeTimer += Time.deltaTime;
			// The light toggles every 0.05 s, about ten flashes per second, and keeping the
			// remainder stops the timing from drifting.
			if(strobeTimer > strobeTimerMax)
			{
				strobeTimer -= strobeTimerMax;
				lightComp.enabled = !lightComp.enabled;
			}
		}

		if (lightEffect == LightEffectEnum.On)
		{
			// setOn makes entering On re-enable the light and restore the original intensity
			// target once. Every other effect clears it.
			if (!setOn)
			{
				setOn = true;
				light.enabled = true;
				targetIntensity = originalIntensity;
			}
			lightComp.intensity = Mathf.Lerp(lightComp.intensity, targetIntensity, 0.05f);
		}

		if (lightEffect == LightEffectEnum.Off)
		{
			setOn = false;
			targetIntensity = 0;
			lightComp.intensity = Mathf.Lerp(lightComp.intensity, targetIntensity, 0.05f);
		}

		if(lightEffect == LightEffectEnum.Flicker)
		{
			setOn = false;
			// Each frame picks a random target up to a quarter of the original intensity and moves
			// halfway to it.
			targetIntensity = Random.value * originalIntensity * 0.25f;
			lightComp.intensity = Mathf.Lerp(lightComp.intensity, targetIntensity, 0.5f);
		}
	}

	public void SetType(LightEffectEnum effect, float time, LightEffectEnum _alternate)
	{
		lightEffect = effect;
		timer = time;
		alternate = _alternate;
	}
}
