/*
 * Plays every particle system under this object and destroys the object once none of them is
 * alive. play can also attach a LifeTimer, which destroys the object after a given number of
 * seconds counted down with Framework.time.delta each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ParticleManager : MonoBehaviour {
	public ParticleManager()
	{
	}

	public void play(bool destroy, float? lifeTime = null)
	{
		if (lifeTime != null)
		{
			LifeTimer lifeTimer = gameObject.AddComponent<LifeTimer>();
			lifeTimer.start((float)lifeTime);
		}
		gameObject.SetActive(true);
		PerticreHelper.Play(gameObject);
	}

	public void Update()
	{
		if(!PerticreHelper.isAlive(gameObject) && gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}

	}
}

public class LifeTimer : app.util.Behaviour
{
	public LifeTimer()
	{}

	public void start(float timer)
	{
		StartCoroutine(observe(timer));
	}

	System.Collections.IEnumerator observe(float timer)
	{
		// The loop runs while the remaining time is zero or more, so a lifetime of 0 still waits
		// one frame.
		while(0.0f <= timer)
		{
			timer -= Framework.time.delta;
			yield return null;
		}
		if(gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
