/*
 * Generic base that keeps a list of the views registered through management. It drops each view
 * from the list when that view is destroyed and destroys every tracked view on clear.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using briteren.framework.util;
using briteren.framework.resource;
using briteren.framework;

namespace app.scene.maingame.radar.target
{
	public class ViewManager<TView> : Scene.Object where TView : View
	{
		List<TView> _managementList = new List<TView>();
		
		protected TView management (TView view)
		{
			_managementList.Add (view);
			// AddTo ties the subscription to the manager's GameObject, so it ends when the manager
			// is destroyed.
			view.OnDestroyAsObservable().Subscribe (_ => {
				_managementList.Remove (view);
			}).AddTo (gameObject);
            return view;
		}
		
		public void clear ()
		{
			foreach (var view in _managementList)
			{
				if (view != null)
				{
					Destroy (view.gameObject);
				}
			}
			// Destroy is deferred in Unity, so the removal callbacks run later; by then the list
			// is already empty and Remove finds nothing.
			_managementList.Clear ();
		}
		
	}
	
}
