/*
 * Volume node in a chain of parents: actualVolume multiplies its own volume by each ancestor's.
 * For example, 0.5 under a parent at 0.8 gives 0.4, and with no parent it is just its own volume.
 */
using UnityEngine;

namespace briteren.framework.sound{

	//音量: 親の音量を掛けた値が実際の音量
	public class VolumeController : MonoBehaviour {
		VolumeController _parent;
		public float volume = 1.0f;

		public void setup( VolumeController parent , float masterVolume ){
			_parent = parent;
			volume = masterVolume;
		}

		public float actualVolume {
			get {
				return _parent != null ? _parent.actualVolume * volume : volume;
			}
		}
	}

}
