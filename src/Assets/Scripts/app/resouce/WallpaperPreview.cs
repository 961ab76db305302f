/*
 * Declares a network resource type with an empty body.
 */
namespace app.resouce {
	public class WallpaperPreview : briteren.framework.resource.NetworkResource {
	}
}
