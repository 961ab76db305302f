using UnityEngine;
using System.Collections;
using briteren.framework.resource;
using briteren.framework.request;

namespace briteren.framework.sound{

	//サウンドリソース: 再生が終わると破棄され、チャンネルが空く
	public class Resource : RequestBehavior {
		public static float CLIP_LENGTH = 1.0f;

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
			_play = true;
			Debug.Log ("サウンド再生: " + _resourceName + " 音量 " + (_channel.actualVolume * playOption.volume));
			for (int loop = 0; playOption.loopCount <= 0 || loop < playOption.loopCount; loop++) {
				for (float time = 0f; time < CLIP_LENGTH; time += _pause ? 0f : Time.deltaTime) {
					yield return null;
				}
			}
			_play = false;
			Destroy (gameObject);
		}

		public bool isPlay(){
			return _play && !_pause;
		}

		public void pause(){
			_pause = true;
		}

		public void unPause(){
			_pause = false;
		}
	}

}
