/*
 * Network resource type with no members of its own.
 */
namespace app.resouce {
	public class TreasureAtlas : briteren.framework.resource.NetworkResource {

	}
}
