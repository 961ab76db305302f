/*
 * Network resource type holding just an integer id.
 */
namespace app.resouce {
	public class DropRewardImage : briteren.framework.resource.NetworkResource {
		public int id;
	}
}
