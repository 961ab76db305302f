/*
 * Network resource type that adds only an integer id.
 */
namespace app.resouce {
	public class BeaconImage : briteren.framework.resource.NetworkResource {
		public int id;
	}
}
