/*
 * Acts as the singleton root for sound. Awake stores the instance, so Player.create only works
 * after Awake has run. setup builds one Player per settings entry, keyed by name, and playback is
 * routed by player name.
 */
using UnityEngine;
using System.Collections.Generic;
using briteren.framework.resource;
using briteren.framework.request;

namespace briteren.framework.sound{	

	public class SoundManager : VolumeController {
		public static string SOUND_PREFAB_DIR = "Prefabs/Sound/";

		public class Settings{
			public List< Player.Settings > _playerSettings;
		}

		private static SoundManager _instance;
		Dictionary< string , Player > _playerList = new Dictionary< string , Player > ();

		public static SoundManager instance{
			get {
				return _instance;
			}
		}

		void Awake(){
			_instance = this;
		}

		public void setup( Settings settings ){
			setup (null, 1.0f);
			foreach (Player.Settings playerSetting in settings._playerSettings) {
				Player player = Player.create( playerSetting );
				// Dictionary.Add throws on a duplicate player name.
				_playerList.Add( playerSetting._name,player );									
			}
		}

		public Player getPlayer( string name ){
			// For an unknown name the indexer throws KeyNotFoundException rather than returning
			// null.
			return _playerList [name];
		}

		public void prepareResource( SoundResource soundResource ){
			Debug.Assert (soundResource != null);
			// For example, a _resourceName of "se_click" gives the path "Prefabs/Sound/se_click".
			string fullPath = SOUND_PREFAB_DIR + soundResource._resourceName;
			ResourceManager.Prepare (fullPath);
		}
		
		public RequestBehavior requestPlay( string playerName, string resourceName, PlayOption playOption = null ){
			Player player = getPlayer( playerName );
			Debug.Assert (player != null);
			return player.requestPlay (resourceName, playOption);
		}
		
		public void destroySoundResources(){
			// This includes Resource components on inactive children, and Destroy takes effect
			// after the current frame.
			Resource[] resources = GetComponentsInChildren<Resource> (true);
			foreach (Resource resource in resources) {
				Destroy (resource.gameObject);
			}
		}

	}

}
