/*
 * Shows an award's price as up to six drop-color icons with counts and tells whether the player's
 * held drops cover it. setup stores the price, hides every icon, then reveals only the colors with
 * a positive count. isChangable subtracts that stored price from the current held drops. The alpha
 * setter fades the whole row at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using briteren.framework.util;
using briteren.framework.resource;
using app.data;
using app.request;

namespace app.scene.maingame.menu.drop
{
	public class DropExchangeRate : Scene.Object
	{
		[SerializeField]
		Image dropRed;

		[SerializeField]
		Text dropRedCountText;

		[SerializeField]
		Image dropBlue;

		[SerializeField]
		Text dropBlueCountText;

		[SerializeField]
		Image dropGreen;

		[SerializeField]
		Text dropGreenCountText;

		[SerializeField]
		Image dropYellow;

		[SerializeField]
		Text dropYellowCountText;

		[SerializeField]
		Image dropPurple;

		[SerializeField]
		Text dropPurpleCountText;

		[SerializeField]
		Image dropRainbow;

		[SerializeField]
		Text dropRainbowCountText;

		/// <summary>
		/// The price set by setup; setupDrop and isChangable read it, so setup must run before
		/// either of them.
		/// </summary>
		Drops _drops;

		// ========================================================================================

		static	string	prefabPath = "Prefabs/Scene/MainGame/Menu/Drop/DropExchangeRate";

		// ========================================================================================

		public static DropExchangeRate create( GameObject parent )
		{
			return	parent.loadPrefabFromResources<DropExchangeRate>( prefabPath );
		}

		// ========================================================================================

		public void setup( Drops drops )
		{
			_drops = drops;

			// Hiding everything first makes a reused row show only the current price's colors.
			dropRed.gameObject.SetActive			( false );
			dropBlue.gameObject.SetActive			( false );
			dropGreen.gameObject.SetActive			( false );
			dropYellow.gameObject.SetActive			( false );
			dropPurple.gameObject.SetActive			( false );
			dropRainbow.gameObject.SetActive		( false );

			setupDrop( Drop.Type.Rainbow );
			setupDrop( Drop.Type.Red );
			setupDrop( Drop.Type.Blue );
			setupDrop( Drop.Type.Green );
			setupDrop( Drop.Type.Yellow );
			setupDrop( Drop.Type.Purple );
		}

		// ========================================================================================

		public void setupDrop( Drop.Type dropType )
		{
			// Example: a Red count of 3 shows the red icon with "×3"; a count of 0 leaves the icon
			// hidden and its text untouched.
			int	count = _drops[ dropType ];
			if( count > 0 ) {
				var tunple = getImageAndText( dropType );
				var	image = tunple.Item1;
				var	text = tunple.Item2;

				image.gameObject.SetActive( true );
				text.text = "×" + count.ToString();
			}
		}

		// ========================================================================================

		public Tuple< UnityEngine.UI.Image, UnityEngine.UI.Text > getImageAndText( Drop.Type dropType )
		{
			switch( dropType ) {
				case Drop.Type.Red:		{	return Tuple.Create( dropRed,		dropRedCountText ); }
				case Drop.Type.Blue:	{	return Tuple.Create( dropBlue,		dropBlueCountText ); }
				case Drop.Type.Green:	{	return Tuple.Create( dropGreen,		dropGreenCountText ); }
				case Drop.Type.Yellow:	{	return Tuple.Create( dropYellow,	dropYellowCountText ); }
				case Drop.Type.Purple:	{	return Tuple.Create( dropPurple,	dropPurpleCountText ); }
				case Drop.Type.Rainbow:	{	return Tuple.Create( dropRainbow,	dropRainbowCountText ); }
				// Any other type gives null; setupDrop only asks for a pair when the count is
				// positive.
				default:				{	return null; }
			}
		}

		// ========================================================================================

		public float alpha
		{
			set {
				// Replaces each color with white at the given alpha, so an earlier tint such as
				// grey is lost. GetComponentsInChildren without true skips inactive objects, so
				// hidden icons keep their old color.
				var color = new Color( 1f, 1f, 1f, value );
				foreach( var image in GetComponentsInChildren<Image>() ) {
					image.color = color;
				}
				foreach( var text in GetComponentsInChildren<Text>() ) {
					text.color = color;
				}
			}
		}

		// ========================================================================================

		public bool isChangable()
		{
			// Held minus price, color by color; e.g. holding 5 red against a price of 3 red leaves
			// 2, and isAllGraterThanZero on that remainder decides the result.
			var remain = DataInterface.drops.Value - _drops;

			return	remain.isAllGraterThanZero;
		}
	}
}
