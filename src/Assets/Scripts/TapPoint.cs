/*
 * Adds up frame time from Start and pauses the attached ParticleSystem once PauseTime is reached;
 * Continue resumes it. ExecuteInEditMode makes it run in the editor too.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class TapPoint : MonoBehaviour {
	
	public float PauseTime;
	private float elapsedTime = 0f;
	
	private IEnumerator Start () {
		//エフェクトのポーズのシナリオを有効にする。
		while (true) {
			elapsedTime += Time.deltaTime;
			if (PauseTime <= elapsedTime) {
				ParticleSystem par = GetComponent<ParticleSystem>();
				par.Pause();
				yield break;
			}	
			yield return null;
		}
	}

	public void Continue(){

			ParticleSystem par = GetComponent<ParticleSystem> ();
			par.Play ();


	}

		

}
