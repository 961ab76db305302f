/*
 * Holds the settings for one playback: delay, loop count, volume, priority and pitch.
 */
namespace briteren.framework.sound{

	public class PlayOption{

		public float delay = 0.0f;
		public int loopCount = 1;
		public float volume = 1.0f;
		public int pri = 128 ;
		public float pitch = 1.0f;

	}

}
