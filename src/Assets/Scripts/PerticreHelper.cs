/*
 * Static helpers that apply one ParticleSystem operation to every particle system in a
 * GameObject's hierarchy, including inactive children because of the true argument to
 * GetComponentsInChildren.
 */
using UnityEngine;

public class PerticreHelper
{
	public PerticreHelper()
	{
	}

	public static bool isAlive(GameObject obj)
	{
		// Returns false for an object with no particle systems, and true as soon as any one of
		// them is alive.
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>( true );
		foreach( ParticleSystem particle in particles )
		{
			if(particle.IsAlive())
			{
				return true;
			}
		}
		return false;
	}

	// 再生中の状態は変更しない
	public static void ActivePlay( GameObject obj, bool removePlayOnAwake = false )
	{
		obj.gameObject.SetActive( true );
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>( true );
		foreach( ParticleSystem particle in particles )
		{
			particle.Play();
			// Clearing playOnAwake after Play keeps these systems from starting on their own again
			// when the object is re-activated.
			if( removePlayOnAwake )
			{
				particle.playOnAwake = false;
			}
		}
	}

	public static void Play( GameObject obj )
	{
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>( true );
		foreach( ParticleSystem particle in particles )
		{
			particle.Play();
		}
	}

	public static void Stop( GameObject obj )
	{
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>( true );
		foreach( ParticleSystem particle in particles )
		{
			particle.Stop();
		}
	}

	public static void Pause( GameObject obj )
	{
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>( true );
		foreach( ParticleSystem particle in particles )
		{
			particle.Pause();
		}
	}

	public static void SetActive( GameObject obj, bool Flag )
	{
		// The object is activated before its systems are resized and played.
		obj.SetActive( Flag );
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>( true );
		foreach( ParticleSystem particle in particles )
		{
			if( Flag )
			{
				ParticleCanvasScaler resizer = particle.gameObject.GetComponent<ParticleCanvasScaler>();
				if( resizer != null )
				{
					// Resizing before Play makes the start size match the current world scale; the
					// log line then prints the resulting size and scale.
					resizer.Resize();
				}
				particle.Play();
				Debug.Log( "CTR:"+particle.gameObject.name+":"+particle.startSize+" : "+particle.transform.lossyScale.x  );
			}
			else
			{
				particle.Stop();
			}
		}
	}
}
