/*
 * Base for input sequences whose observeEnd coroutine sets isEnd.
 */
using System.Collections;
using UnityEngine;

namespace app.scene.maingame.radar
{
	public class InputSequense : Scene.Object
	{
		protected bool isEnd { get; set; }
		protected virtual IEnumerator observeEnd() { yield return null; }
	}
}
