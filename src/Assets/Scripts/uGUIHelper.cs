/*
 * Finds a sprite by name inside a Resources sprite sheet. GetSprite loads the sheet on every call,
 * while GetSprite2 uses a static cache keyed by sheet path plus sprite name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class uGUIHelper
{
    static Dictionary<string, Sprite> _sprites
	= new Dictionary<string, Sprite>();
    
    public static Sprite GetSprite(string fileName, string spriteName)
    {
        Sprite[] sprites
        = Resources.LoadAll<Sprite>(fileName);

        // Returns null when no sprite has that name.
        return System.Array.Find<Sprite>(sprites,
        sprite => sprite.name.Equals(spriteName));
    }

	public static Sprite GetSprite2(string fileName, string spriteName)
	{
		var key = fileName + spriteName;
		if (!_sprites.ContainsKey(key))
		{
			Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
			foreach (var sprite in sprites)
			{
				_sprites[fileName + sprite.name] = sprite;
			}
		}
		// A name missing from the loaded sheet throws KeyNotFoundException here.
		return _sprites[key];
    }
}
