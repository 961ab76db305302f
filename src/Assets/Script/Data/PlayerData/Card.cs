/*
 * Builds the card master list from the card-data download response, copying each entry's level cap
 * and arousal cap into a Card and keeping response order.
 */
using System.Collections.Generic;
using briteren.framework.localsave;

namespace app.data
{
	[System.Serializable]
	public class Cards : List<Card>
	{
		public	Cards() {}
		
		public static	Cards	create( app.web.api.pr_download_card_data.Response response )
		{
			Cards cards = new Cards();
			foreach( var parameters in response.cards )
			{
				cards.Add( Card.create( parameters ) );
			}
			return	cards;
		}
	}

	[System.Serializable]
	public class Card
	{
		public int levelMax;
		public int 最大覚醒スキル値;

		/// <summary>
		/// Fixed at 5 for every card rather than taken from the response.
		/// </summary>
		public int 最大潜在覚醒値 { get { return 5; } }
		
		public Card()
		{
		}
		
		public static	Card	create( app.web.api.pr_download_card_data.Response.Parameters parameters )
		{
			Card card = new Card();
			card.levelMax = parameters.levelMax;
			card.最大覚醒スキル値 = parameters.arousalMax;
			return	card;
		}
	}
}
