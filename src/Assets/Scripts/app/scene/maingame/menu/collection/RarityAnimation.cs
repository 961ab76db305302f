/*
 * Plays a looping sprite flipbook for R, SR and SSR rarities in the collection UI. Callers check
 * isNeed, create the prefab under a parent, then call setup, which tints the image and starts the
 * animation coroutine. The coroutine runs until the component or its GameObject stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using briteren.framework.util;

namespace app.scene.maingame.menu.collection
{
	// ========================================================================================

    public class RarityAnimation : app.util.Behaviour
	{
		[SerializeField]
		Image _image;

		// ========================================================================================

		public static string prefabPath {
			get {
				return	"Prefabs/Scene/MainGame/Menu/Collection/RarityAnimation";
			}
		}

		// ========================================================================================

		public static bool isNeed( string rarity )
		{
			// Only these three exact strings match; anything else, null included, gives false, so
			// the caller can skip creating the effect.
			if( rarity == "R" || rarity == "SR" || rarity == "SSR" ) {
				return	true;
			}
			return	false;
		}

		// ========================================================================================

		public static RarityAnimation create( GameObject parent )
		{
			return	parent.loadPrefabFromResources<RarityAnimation>( prefabPath );
		}

		public RarityAnimation setup( string rarity, bool grayOut )
		{
			if( grayOut ) {
				// The half-grey tint multiplies the sprite colors, e.g. a white pixel shows as
				// (0.5, 0.5, 0.5).
				_image.color = new Color( 0.5f, 0.5f, 0.5f, 1f );
			} else {
				_image.color = new Color( 1f, 1f, 1f, 1f );
			}

			// Each call starts another coroutine, so a second setup on the same object runs two
			// loops over one image.
			StartCoroutine( animation( rarity ) );

			return	this;
		}

		// ========================================================================================

		public IEnumerator animation( string rarity )
		{
			string	fileName = "rarity_";
			// Builds names from rarity_sr01 to rarity_sr05; an unmatched rarity leaves the bare
			// prefix.
			switch( rarity ) {
				case	"R":
					fileName += "r";
					break;
				case	"SR":
					fileName += "sr";
					break;
				case	"SSR":
					fileName += "ssr";
					break;
			}

			float	interval = 0.04F;
			string	atlasPath = "Texture/temp/atlas_effect_armordrop";
			// One cycle shows five frames at 0.04 s each (0.2 s), hides the image for 3 s, then
			// waits a frame, so a loop takes about 3.2 s.
			while( true ) {
				_image.enabled = true;

				_image.sprite = uGUIHelper.GetSprite2( atlasPath, fileName + "01" );
				yield return new WaitForSeconds( interval );
				_image.sprite = uGUIHelper.GetSprite2( atlasPath, fileName + "02" );
				yield return new WaitForSeconds( interval );
				_image.sprite = uGUIHelper.GetSprite2( atlasPath, fileName + "03" );
				yield return new WaitForSeconds( interval );
				_image.sprite = uGUIHelper.GetSprite2( atlasPath, fileName + "04" );
				yield return new WaitForSeconds( interval );
				_image.sprite = uGUIHelper.GetSprite2( atlasPath, fileName + "05" );
				yield return new WaitForSeconds( interval );

				_image.enabled = false;

				yield return new WaitForSeconds( 3F );
				yield return null;
			}
		}
	}


	// ========================================================================================
}
