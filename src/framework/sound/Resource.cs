/*
 * One sound being played. loadAudioResource instantiates the named sound prefab under a Channel,
 * and requestPlay starts a coroutine that waits the delay and then applies volume, pitch and
 * priority before playing. It plays loopCount times, or without end when loopCount is 0 or less,
 * and re-reads the channel volume each frame. When it finishes it destroys its GameObject, which
 * completes the request.
 */
using UnityEngine;
using System.Collections;
using briteren.framework.resource;
using briteren.framework.request;

namespace briteren.framework.sound{

	//サウンドリソース: プレハブのAudioSourceで再生し、再生が終わると破棄され、チャンネルが空く
	public class Resource : RequestBehavior {
		Channel _channel;
		string _resourceName;
		bool _play;
		bool _pause;

		public static Resource loadAudioResource( Channel channel , string resourceName ){
			var resource = ResourceManager.Instanciate<Resource> (SoundManager.SOUND_PREFAB_DIR + resourceName, channel.gameObject);
			resource._channel = channel;
			resource._resourceName = resourceName;
			return resource;
		}

		public RequestBehavior requestPlay( PlayOption playOption ){
			if (playOption == null) {
				playOption = new PlayOption ();
			}
			StartCoroutine (play (playOption));
			return this;
		}

		IEnumerator play( PlayOption playOption ){
			yield return new WaitForSeconds (playOption.delay);
			var source = GetComponent<AudioSource> ();
			// For example, a channel actual volume of 0.5 with an option volume of 0.8 gives 0.4.
			source.volume = _channel.actualVolume * playOption.volume;
			source.pitch = playOption.pitch;
			source.priority = playOption.pri;
			_play = true;
			Debug.Log ("サウンド再生: " + _resourceName + " 音量 " + source.volume + " ピッチ " + source.pitch);
			for (int loop = 0; playOption.loopCount <= 0 || loop < playOption.loopCount; loop++) {
				source.Play ();
				// While paused, isPlaying is false, but _pause keeps the loop waiting, so a paused
				// sound is not treated as finished.
				while (source.isPlaying || _pause) {
					yield return null;
					//チャンネルの音量(オプション)の変更を反映する
					source.volume = _channel.actualVolume * playOption.volume;
				}
			}
			_play = false;
			Destroy (gameObject);
		}

		public bool isPlay(){
			// False during the start delay and while paused.
			return _play && !_pause;
		}

		public void pause(){
			_pause = true;
			GetComponent<AudioSource> ().Pause ();
		}

		public void unPause(){
			_pause = false;
			GetComponent<AudioSource> ().UnPause ();
		}
	}

}
