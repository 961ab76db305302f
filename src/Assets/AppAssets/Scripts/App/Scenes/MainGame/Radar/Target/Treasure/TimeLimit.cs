/*
 * Shows a treasure's remaining time as あと plus the text from ListViewItem.formatExpiration, based
 * on Framework.clientTime and a stored finish time. The text changes only when update is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using briteren.framework.util;

namespace app.scene.maingame.radar.target.treasure {
	// トレジャーの残り時間表示
	public class TimeLimit : CoroutineBehaviour {

		[SerializeField] protected Text _text;
		protected DateTime _finish;

		public Color color {
			set { _text.color = value; }
		}

		public void setup (DateTime finish) {
			_finish = finish;
			// Renders once at setup; later refreshes need another call to update.
			update ();
		}

		public void update () {
			_text.text = "あと" + app.scene.maingame.menu.treasure.ListViewItem.formatExpiration (Framework.clientTime, _finish);
		}
	}
}
