/*
 * Turns a two-finger pinch into radar zoom changes. Every frame it divides the current distance
 * between the two drags by their starting distance. It maps that ratio to a step relative to the
 * scale type at the start, clamped to 0–2, and asks the current Menu's scale controller to switch
 * when the result differs. The object destroys itself once fewer than two touches remain.
 */
using System.Collections;
using UnityEngine;
using app.scene.maingame.menu.map;

namespace app.scene.maingame.radar
{
	public class PinchSequense : InputSequense
	{
		public IEnumerator Start()
		{
			// Captured once, so every step is measured from the scale at the start of the pinch.
			var zoomType = Scene.Object.scene.radar.radarScale.type;

			StartCoroutine(observeEnd());
			while (true) {		
				var deltaZoomType = toDeltaZoomType(pinch());
				if (scene.currentMenu != null) {
					// For example, a starting type of 1 and a ratio of 0.6 give a step of 1 and a
					// result of 2; a ratio of 0.4 gives 1 + 2 = 3, which is clamped to 2.
					var nextZoomType = Mathf.Clamp((zoomType + deltaZoomType), 0, 2);
					if (scene.radar.radarScale.type != nextZoomType) {
						var menu = scene.currentMenu as Menu;
						if (menu != null) {
							menu.content.radarScaleController.changeRadarScaleType(nextZoomType, true);
						}
					}
				}
					
				if (isEnd && gameObject != null) {
					Destroy(gameObject);
				}
				
				yield return null;
			}
		}
		
		public int toDeltaZoomType(float pinch)
		{
			var delta = 0;
			
			// Fingers moving closer (ratio below 1) raise the type, and spreading them lowers it;
			// the band 0.75–1.25 leaves the type unchanged.
			if (pinch < 0.5){
				delta = 2;
			}
			else if (pinch < 0.75){
				delta = 1;
			}
			else if (pinch < 1.25){
				delta = 0;
			}
			else if (pinch < 1.5){
				delta = -1;
			}
			else {
				delta = -2;
			}
			
			return delta;
		}		
		
		public float pinch()
		{
			var instance = DirectInput.instance;
			var begin = Vector2.Distance(instance.drag[0].begin, instance.drag[1].begin);
			var to = Vector2.Distance(instance.drag[0].pos, instance.drag[1].pos);
			
			// When the starting distance is zero, the division yields infinity or NaN, and both
			// fall through to a step of -2.
			return to/begin;
		}
		
		protected override IEnumerator observeEnd()
		{
			while (true) {
				// Any drop below two touches ends the sequence, and Start then destroys the
				// object.
				if (DirectInput.instance.touchCount < 2) {
					isEnd = true;
					break;
				}
				
				yield return null;
			}
		}
	}
}
