// Stand-in for the SmoothMoves 2D sprite plug-in: namespace SmoothMoves (the Sprite component and its
// TextureAtlas, which the game's SpriteEx / SpriteGrid / Sprite9Grid build meshes from).
// Nothing is drawn: the members keep the state the game sets and reads.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class TextureAtlas : ScriptableObject
	{
		public Material material;
		// a blank atlas (missing art) holds one blank texture
		public List<Rect> uvs = new List<Rect> { new Rect(0f, 0f, 1f, 1f) };
		public List<string> textureNames = new List<string> { string.Empty };

		public int GetTextureIndex(string textureName)
		{
			return textureNames.IndexOf(textureName);
		}
	}

	public class Sprite : MonoBehaviour
	{
		public TextureAtlas atlas;
		public Color color = Color.white;
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 scale = new Vector2(1f, 1f);
		public MeshRenderer _meshRenderer;
		public Vector2[] _uvs = new Vector2[4];
		public int _textureIndex = -1;

		string _textureName = string.Empty;

		// Finds the MeshRenderer the sprite draws with.
		public void Initialize()
		{
			if (_meshRenderer == null)
				_meshRenderer = GetComponent<MeshRenderer>();
			if (_uvs == null || _uvs.Length != 4)
				_uvs = new Vector2[4];
		}

		// In the plug-in: gives this instance its own mesh, unshared with the prefab. Nothing to do here.
		public void DisconnectInstance()
		{
		}

		// In the plug-in: pushes vertices, uvs and colours to the mesh. Nothing is drawn here.
		public void UpdateArrays()
		{
		}

		public void SetColor(Color c)
		{
			color = c;
		}

		public void SetAtlas(TextureAtlas textureAtlas)
		{
			atlas = textureAtlas;
			_textureIndex = atlas != null ? atlas.GetTextureIndex(_textureName) : -1;
		}

		public string GetTextureName()
		{
			if (atlas != null && _textureIndex >= 0 && _textureIndex < atlas.textureNames.Count)
				return atlas.textureNames[_textureIndex];
			return _textureName;
		}

		public void SetTextureName(string textureName)
		{
			_textureName = textureName ?? string.Empty;
			_textureIndex = atlas != null ? atlas.GetTextureIndex(_textureName) : -1;
			if (atlas != null && _textureIndex >= 0 && _textureIndex < atlas.uvs.Count)
			{
				Rect rect = atlas.uvs[_textureIndex];
				_uvs[0] = new Vector2(rect.x + rect.width, rect.y);
				_uvs[1] = new Vector2(rect.x, rect.y);
				_uvs[2] = new Vector2(rect.x, rect.y + rect.height);
				_uvs[3] = new Vector2(rect.x + rect.width, rect.y + rect.height);
			}
		}
	}
}
