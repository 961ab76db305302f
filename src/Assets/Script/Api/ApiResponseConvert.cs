/*
 * Extension methods that turn download responses into client data. The drop award lists each
 * become a dictionary keyed by daid, and the three dictionaries are bundled into a Master.
 * Treasure awards are added one by one to their own master.
 */
using System.Collections.Generic;
using app.data;
using app.data.drop.award;
using app.web.api;
using Monster = app.data.drop.award.Monster;

public static class ResponseConvertExtentions
{
		public static Cards toCards(this pr_download_card_data.Response response)
	  {
				return Cards.create(response);
		}

    public static Master toMaster (this pr_download_drop_award.Response response){
				Master master = new Master();
				master.wallpapers = response.toWallpapers();
				master.dungeons = response.toDungeons();
				master.monsters = response.toMonsters();
				return master;
		}

 		public static Dictionary<int, Dungeon> toDungeons(this pr_download_drop_award.Response response)
		{
				var dungeons = new Dictionary<int, Dungeon>();

				// A null dungeons list would throw here; Response.check replaces null lists with
				// empty ones.
				foreach(var e in response.dungeons) 
				{
						// Assigning through the indexer means a repeated daid keeps the last entry
						// instead of throwing.
						dungeons[e.daid] = Dungeon.createFrom(e); 
				}
						
				return dungeons;
		}
		
		public static Dictionary<int, Wallpaper> toWallpapers(this pr_download_drop_award.Response response)
		{
				var wallpapers = new Dictionary<int, Wallpaper>();

				foreach(var e in response.wallpapers)
				{
						wallpapers[e.daid] = Wallpaper.createFrom(e);
				}
	
				return wallpapers;
		}

		public static Dictionary<int, Monster> toMonsters(this pr_download_drop_award.Response response)
		{
				var monsters = new Dictionary<int, Monster>();

				foreach(var e in response.monsters) 
				{
						monsters[e.daid] = Monster.createFrom(e);
				}
	
				return monsters;
		}

		public static app.data.treasure.award.Master toMaster(this pr_download_treasure_award.Response response)
		{
				var master = new app.data.treasure.award.Master();
				// Awards are added in the order the response lists them.
				foreach(var e in response.taward) master.Add(app.data.treasure.award.Award.createFrom(e));
				return master;
		}
}
