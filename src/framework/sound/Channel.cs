/*
 * A single playback slot under a Player. setup leaves it inactive; requestPlay loads an audio
 * Resource, activates the channel and returns the resource's play request. pause, unPause and
 * isPlay forward to that resource when one exists.
 */
using System;
using UnityEngine;

namespace briteren.framework.sound{


	public class Channel : VolumeController{
		private Resource _resource = null;
		public int _priority = 128;
		public float _pitch = 1.0f;

		public Action<Channel> onPlayEndAction{
			get;
			set;
		}

		public Action<Channel> onLoopAction{
			get;
			set;
		}

		/// <summary>
		/// Any child object under the channel marks it busy.
		/// </summary>
		public bool isFree{
			get {
				return transform.childCount == 0;
			}
		}


		public Channel setup( VolumeController parent ,float masterVolume ){
			base.setup (parent, masterVolume);
			gameObject.SetActive (false);
			return this;
		}

		public void Init( float volume , int loopCount ,  int priority , float pitch ){
			_priority = priority;
			_pitch = pitch;

		}

		//リソースの作成とサウンド再生を同時に行う
		public briteren.framework.request.RequestBehavior requestPlay( string resourceName, PlayOption playOption ){			
			_resource = Resource.loadAudioResource (this,resourceName);
			gameObject.SetActive (true);			
			return _resource.requestPlay (playOption);						
		}
		
		/// <summary>
		/// Each callback is invoked with this channel, only when one has been assigned.
		/// </summary>
		void onLoop(){
			if (onLoopAction != null) {
				onLoopAction.Invoke (this);
			}
		}

		void onPlayEnd(){
			if (onPlayEndAction != null) {
				onPlayEndAction.Invoke (this);
			}
		}

		/// <summary>
		/// Reports false when no resource has been loaded yet.
		/// </summary>
		public bool isPlay(){
			if (_resource != null && _resource.isPlay () == true)
				return true;
			return false;
		}

		public void pause(){
			if( _resource != null )
				_resource.pause();
		}

		public void unPause(){
			if( _resource != null )
				_resource.unPause();
		}

	}

}
