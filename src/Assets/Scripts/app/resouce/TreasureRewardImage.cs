/*
 * Network resource subclass adding nothing to its base.
 */
namespace app.resouce {
	public class TreasureRewardImage : briteren.framework.resource.NetworkResource {
	}
}
