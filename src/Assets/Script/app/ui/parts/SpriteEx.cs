/*
 * Wraps the SmoothMoves Sprite on the same object: the sprite property fetches it lazily, and the
 * color, alpha, textureName, atlas and textureIndex properties forward to it. Awake, and Reset in
 * the editor, run the sprite's setup again, re-apply its atlas and texture name, set the atlas
 * material and write the four corner UVs from the atlas rect. Start turns off shadows and light
 * and reflection probes on the Renderer. Update hides the Renderer while alpha is 0 if
 * autoRendererOff is set.
 */
using UnityEngine;
using app.util;
using SmoothMoves;
using Sprite = SmoothMoves.Sprite;

namespace app.ui.parts
{
	[AddComponentMenu("JALRARA/SpriteEx"),RequireComponent(typeof(Sprite)), ExecuteInEditMode()]
	public class SpriteEx : app.util.Behaviour
	{
		private bool m_Init = false;
		
		[SerializeField]
		private Sprite m_Sprite;
		private bool m_AutoRendererOff = true;

		/// <summary>
		/// Looks the component up on first use and caches it, so callers can reach it before Awake
		/// has run.
		/// </summary>
		public Sprite sprite {
			get{
				if (m_Sprite == null) {
					m_Sprite = GetComponent<Sprite>();
				}
				if (! m_Init) {
					m_Init = true;
				}
				return m_Sprite;
			}
		}

		public virtual Color color{
			get{
				return sprite.color;
			}
			set{
				sprite.SetColor (value);
			}
		}

		public virtual float alpha{
			get{
				return sprite.color.a;
			}
			// Clamps to 0..1 (1.5 becomes 1, -0.2 becomes 0) and goes through the virtual color
			// property, so a subclass that overrides color receives the change.
			set{
				Color c = sprite.color;
				c.a = Mathf.Clamp01(value);
				color = c;
			}
		}

		public virtual string textureName{
			get{
				return sprite.GetTextureName();
			}
			set{
				sprite.SetTextureName(value);
			}
		}

		#region Lifecycle
		/// <summary>
		/// Same setup as Awake plus the renderer settings from Start, so a component added in the
		/// editor is configured without entering play mode.
		/// </summary>
		void Reset()
		{
			sprite.Initialize();
			sprite.DisconnectInstance();
			sprite.UpdateArrays();

			if (sprite._meshRenderer != null) {
				if (sprite.atlas != null) {
					string textureName = sprite.GetTextureName();
					// The name read before SetAtlas is set again right after it, so the sprite
					// asks for the same texture under the re-applied atlas.
					sprite.SetAtlas(sprite.atlas);
					sprite.SetTextureName(textureName);
					sprite._meshRenderer.material = sprite.atlas.material;
					Rect rect = sprite.atlas.uvs[sprite._textureIndex];
					sprite._uvs[0] = new Vector2(rect.x + rect.width, rect.y);
					sprite._uvs[1] = new Vector2(rect.x, rect.y);
					sprite._uvs[2] = new Vector2(rect.x, rect.y + rect.height);
					sprite._uvs[3] = new Vector2(rect.x + rect.width, rect.y + rect.height);

					Renderer renderer = GetComponent<Renderer>();
					if (renderer != null) {
						renderer.receiveShadows = false;
						renderer.useLightProbes = false;
						renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
						renderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
					}
				}
			}
			sprite.UpdateArrays();
		}

		protected virtual void Awake()
		{
			sprite.Initialize();
			sprite.DisconnectInstance();
			sprite.UpdateArrays();

			if(sprite._meshRenderer != null) {
				if(sprite.atlas != null) {
					string textureName = sprite.GetTextureName();
					sprite.SetAtlas(sprite.atlas);
					sprite.SetTextureName(textureName);
					sprite._meshRenderer.material = sprite.atlas.material;
					Rect rect = sprite.atlas.uvs[sprite._textureIndex];
					// Corner order: (xMax,yMin), (xMin,yMin), (xMin,yMax), (xMax,yMax) of the
					// texture's atlas rect.
					sprite._uvs[0] = new Vector2(rect.x + rect.width, rect.y);
					sprite._uvs[1] = new Vector2(rect.x, rect.y);
					sprite._uvs[2] = new Vector2(rect.x, rect.y + rect.height);
					sprite._uvs[3] = new Vector2(rect.x + rect.width, rect.y + rect.height);
				}
			}
			sprite.UpdateArrays();
		}
		#endregion

		public virtual TextureAtlas atlas
		{
			get{
				return sprite.atlas;
			}
			set{
				// A null atlas is ignored and the current one stays; otherwise the texture name is
				// kept across the switch, and both the sprite's mesh renderer and this object's
				// Renderer get the new material.
				if(value == null) { return; }

				string textureName = m_Sprite.GetTextureName();
				sprite.SetAtlas(value);
				sprite.SetTextureName(textureName);

				sprite._meshRenderer.material = value.material;

				Renderer renderer = GetComponent<Renderer>();
				renderer.material = value.material;
			}
		}

		/// <summary>
		/// Write-only: stores the position of the first atlas texture name equal to value, or -1 if
		/// none matches.
		/// </summary>
		public virtual string textureIndex
		{
			set{
				bool find = false;
				for (int i = 0; i < sprite.atlas.textureNames.Count; ++i)
				{
					if (value == sprite.atlas.textureNames[i])
					{
						sprite._textureIndex = i;
						find = true;
						break;
					}
				}
				if (!find) { sprite._textureIndex = -1; }
			}
		}

		public bool autoRendererOff{
			get{
				return m_AutoRendererOff;
			}set{
				m_AutoRendererOff = value;
			}
		}

		protected void Update()
		{
			// Enabled is flipped only when it differs, and alpha is compared with exactly 0, so a
			// nearly transparent sprite stays rendered.
			if (autoRendererOff) {
				Renderer renderer = GetComponent<Renderer>();
				if (renderer != null) {
					if (alpha == 0) {
						if(renderer.enabled) {
							renderer.enabled = false;
						}
					}else{
						if(! renderer.enabled) {
							renderer.enabled = true;
						}
					}
				}
			}
		}

		protected virtual void Start()
		{
			Renderer renderer = GetComponent<Renderer>();
			if (renderer != null) {
				renderer.receiveShadows = false;
				renderer.useLightProbes = false;
				renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				renderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			}
			BootStrup();
		}

		void BootStrup()
		{
		}

	}
}
