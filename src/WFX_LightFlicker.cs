/*
 * Blinks the attached Light by toggling its enabled state. Each cycle holds the toggled state for
 * about time seconds and the other state for one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Light))]

public class WFX_LightFlicker : MonoBehaviour
{
	private float timer;
	/// <summary>
	/// Seconds each toggled phase lasts; it is reread after every phase, so a change made at
	/// runtime applies from the next cycle.
	/// </summary>
	public float time = 0.05f;

	private void Start()
	{
		timer = time;
		StartCoroutine("Flicker");
	}

	IEnumerator Flicker()
	{
		while (true)
		{
			yield return 0;
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;

			while (timer > 0)
			{
				yield return 0;
				timer -= Time.deltaTime;

			}
			timer = time;
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
		}
	}

}
