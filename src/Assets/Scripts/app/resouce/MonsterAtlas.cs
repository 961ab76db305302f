/*
 * Derives a monster image's file name, local cache path and download URL from its id, and builds a
 * Downloader for that URL with the default API headers.
 */
namespace app.resouce {
	public class MonsterAtlas : briteren.framework.resource.NetworkResource {
		public int id;

		public string fileName {
			get {
				// D4 pads to at least four digits: id 7 gives 0007.png, id 12345 gives 12345.png.
				return string.Format("{0:D4}", this.id) + ".png";
			}
		}

		public string filePath {
			get {
				return "monster/temp/" + this.fileName;
			}
		}

		public string url {
			get {
				// Joins the image server to the bare file name, without the monster/temp/ folder
				// used for the local path.
				return App.imageServer + this.fileName;
			}
		}

		public string fcache {
			get {
				return this.filePath;
			}
		}

		public briteren.framework.resource.Downloader dl {
			get {
				var dl = new briteren.framework.resource.Downloader();
				dl.url = this.url;
				dl.header = app.web.api.ApiCrypto.defaltHeaders;
				return dl;
			}
		}
	}
}
