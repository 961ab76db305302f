/*
 * Shortcuts for toggling the owning GameObject, not the component's own enabled flag, and for
 * starting coroutines on a component that may be destroyed.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtentions
{
	public static void Enable(this MonoBehaviour monoBehaviour)
	{
		if (monoBehaviour.gameObject.activeSelf == false)
		{
			monoBehaviour.gameObject.SetActive(true);
		}
	}

	public static void Disable(this MonoBehaviour monoBehaviour)
	{
		if (monoBehaviour.gameObject.activeSelf == true)
		{
			monoBehaviour.gameObject.SetActive(false);
		}
	}

    public static Coroutine BeginCoroutine(this MonoBehaviour monoBehaviour, IEnumerator routine)
    {
        MonoBehaviour self = monoBehaviour;

        // Unity's overloaded == also treats a destroyed component as null, so this check catches
        // that case before StartCoroutine runs.
        if (self == null)
        {
            Debug.Log("Coroutine can not start!");
            return null;
        }

        return self.StartCoroutine(routine);
    }

    public static IEnumerator BeginCoroutineWait(this MonoBehaviour monoBehaviour, IEnumerator routine)
    {
        // Yielding the Coroutine makes the outer routine wait until the inner one finishes; a null
        // result waits only one frame.
        yield return monoBehaviour.BeginCoroutine(routine);
    }
}
