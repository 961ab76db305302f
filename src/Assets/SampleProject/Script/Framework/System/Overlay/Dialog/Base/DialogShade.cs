/*
 * Shows the shade image while any dialog still holds a lock. getLock adds a lock and refreshes at
 * once, and Update checks again every frame so the image hides once _locks.isLocked turns false.
 */
using UnityEngine;
using UnityEngine.UI;

using briteren.framework.util;

namespace briteren.framework.overlay.dialog
{
	/// <summary>
	/// ダイアログの後ろに敷くシェード.
	/// ロックしているダイアログが1つでも残っている間表示する.
	/// </summary>
	public class DialogShade : CoroutineBehaviour
	{
		[SerializeField]
		private Image _image;

		private Locks _locks = new Locks();

		/// <summary>
		/// ダイアログが破棄されるまでシェードを表示させる.
		/// </summary>
		public void getLock( Dialog dialog )
		{
			_locks.get( dialog );
			updateShade();
		}

		public void Update()
		{
			updateShade();
		}

		void updateShade()
		{
			var locked = _locks.isLocked;
			// Writes only when the state changes; a missing image is tolerated.
			if( _image != null && _image.enabled != locked )
			{
				_image.enabled = locked;
			}
		}
	}
}
