/*
 * Buttons lays out a row of dialog buttons: each setup overload creates one Button per list entry
 * under this object, activates it, then configures it. An empty list leaves an empty row, and both
 * overloads return this so Frame can chain them.
 */
using System;
using System.Collections.Generic;
using app.ui.parts.button;
using app.util;
using briteren.framework.util;

namespace app.ui.dialog.parts
{
	public class Buttons : app.util.Behaviour
	{
		public static string prefabPath = "Prefabs/Ui/Parts/Dialog/Buttons";
		public static Buttons create(UnityEngine.GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<Buttons>(prefabPath, parent);
		}

		public Buttons setup(List<Action<Button>> initializers)
		{
			foreach (var initializer in initializers)
			{
				var button = Button.create(gameObject);
				button.gameObject.SetActive(true);
				initializer(button);
			}

			return this;
		}

		public Buttons setup(List<Button.SetupData> setupDataList)
		{
			foreach (var setupData in setupDataList)
			{
				var button = Button.create(gameObject);
				button.gameObject.SetActive(true);
				button.setup(setupData);
			}

			return this;
		}
	}
}
