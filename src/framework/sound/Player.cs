/*
 * A named player that owns a fixed pool of Channel children. create makes an empty GameObject
 * under the SoundManager instance and runs setup. setup sets the player's volume with no parent
 * and adds the configured number of channels, each at volume 1.0. requestPlay hands a sound to the
 * first free channel, and pause and unPause reach every channel.
 */
using UnityEngine;
using briteren.framework.request; 

namespace briteren.framework.sound{	

	public class Player : VolumeController {
		private Settings _settings;

		public class Settings{
			public string _name;
			public float _volume;
			public int _channelCount;

			public Settings(string name , float volume , int channelCount ){
				_name = name;
				_volume = volume;
				_channelCount = channelCount;
			}
		}

		public static Player create( Settings settings ){
			return SoundManager.instance.gameObject.createEmptyGameObject( settings._name ).AddComponent<Player> ().setup(settings);
		}

		public Player setup( Settings settings ){
			_settings = settings;

			setup (null , _settings._volume);

			// A channel count of zero or less creates no channels, so every requestPlay then
			// returns null.
			for (int i = 0; i < settings._channelCount; i++) {
				gameObject.createEmptyGameObject("チャンネル" + i).AddComponent<Channel>().setup(this,1.0f);
			}


			return this;
		}


		/// <summary>
		/// When all channels are busy this logs the name and returns null, so callers must check
		/// the result.
		/// </summary>
		public RequestBehavior requestPlay( string resourceName, PlayOption playOption ){
			Channel channel = getFreeChannel ();
			if (channel != null)
				return channel.requestPlay (resourceName, playOption);

			Debug.Log("空きサウンドチャネルがありません" + resourceName);
			return null;
		}

		Channel getFreeChannel(){
			// The true flag includes inactive children, which matters because Channel.setup
			// deactivates each channel until it plays.
			Channel[] channels = GetComponentsInChildren<Channel> (true);
			foreach (Channel channel in channels) {
				if( channel.isFree )
					return channel;
			}

			return null;
		}

		public void pause(){
			Channel[] channels = GetComponentsInChildren<Channel> (true);
			foreach (Channel channel in channels) {
				channel.pause();
			}						
		}	

		public void unPause(){
			Channel[] channels = GetComponentsInChildren<Channel> (true);
			foreach (Channel channel in channels) {
				channel.unPause();
			}						
		}	

	}

}
