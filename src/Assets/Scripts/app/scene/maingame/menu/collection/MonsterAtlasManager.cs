/*
 * Caches monster icon sprites cut from downloaded atlas textures, keyed by monster ID. It also
 * keeps the atlas textures by atlas index, so clean can destroy both sets at once.
 */
using System;
using System.Collections.Generic;
using briteren.framework.resource;
using briteren.framework.util;
using UnityEngine;

namespace app.scene.maingame.menu.collection
{
	public class MonsterAtlasManager
	{
		private static Dictionary<int, Texture2D> _textures = new Dictionary<int, Texture2D>();

		private static Dictionary<int, Sprite> _sprites = new Dictionary<int, Sprite>();

		private static int alignment = 8;

		private static int spriteSize = 128;

		public static void clean()
		{
			foreach (KeyValuePair<int, Texture2D> item in _textures)
			{
				UnityEngine.Object.DestroyImmediate(item.Value);
			}
			_textures.Clear();
			foreach (KeyValuePair<int, Sprite> sprite in _sprites)
			{
				UnityEngine.Object.DestroyImmediate(sprite.Value);
			}
			_sprites.Clear();
		}

		public static void get(int monsterId, Action<Sprite> onSuccess, Action onError)
		{
			// IDs are 1-based and 64 fit in one atlas, laid out 8 per row in 128-pixel cells
			// counted from the texture's bottom-left. Monster 70 gives atlas 2 and cell 5, a rect
			// at x 640, y 0, in atlas_armordrop_002.png.
			int atlasIndex = (monsterId - 1) / 64 + 1;
			int textureId = (monsterId - 1) % 64;
			string url = "monster/atlas_armordrop_" + $"{atlasIndex:D3}" + ".png";
			// A cached sprite is handed back synchronously without touching the network.
			if (_sprites.ContainsKey(monsterId))
			{
				onSuccess(_sprites[monsterId]);
				return;
			}
			DownloadCache.loadTexture2DFromCacheOrDownload(new Downloader
			{
				url = App.imageServer + url,
				header = app.web.api.ApiCrypto.defaltHeaders
			}, App.imageCachePath + url, delegate(Texture2D texture2D)
			{
				// A null texture from the loader counts as failure, the same as the error
				// callback.
				if (texture2D != null)
				{
					int x = textureId % alignment * spriteSize;
					int y = textureId / alignment * spriteSize;
					Rect rect = new Rect(x, y, spriteSize, spriteSize);
					Vector2 pivot = new Vector2(0f, 0f);
					Sprite sprite = Sprite.Create(texture2D, rect, pivot);
					_textures[atlasIndex] = texture2D;
					_sprites[monsterId] = sprite;
					onSuccess(sprite);
				}
				else
				{
					onError();
				}
			}, delegate
			{
				onError();
			});
		}
	}
}
