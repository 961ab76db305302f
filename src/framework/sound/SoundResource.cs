/*
 * Describes one sound by its resource name, an optional access name and a destroy flag, and names
 * the player that should play it.
 */
namespace briteren.framework.sound{
	public class SoundResource{
		public string _resourceName;
		public string _accessName;
		public bool _destroyEnable = true;


		public SoundResource(string resourceName , bool destroyEnable = true ) {
			_resourceName = resourceName;
			_destroyEnable = destroyEnable;
		}

		public SoundResource(string resourceName , string accessName , bool destroyEnable = true ) {
			_resourceName = resourceName;
			_accessName = accessName;
			_destroyEnable = destroyEnable;
		}

		/// <summary>
		/// Subclasses override these to route to another player; the defaults are "DEFAULT" with
		/// volume 1.0 and eight channels.
		/// </summary>
		public virtual string playerName{
			get {
				return "DEFAULT";
			}
		}

		public virtual Player.Settings playerSettings{
			get {
				return new Player.Settings("DEFAULT" , 1.0f , 8);
			}
		}


		
	}

}
