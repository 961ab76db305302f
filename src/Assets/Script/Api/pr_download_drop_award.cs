/*
 * Builds the signed GET request for pr_download_drop_award (API id 14) with the current pid. The
 * response holds three lists that share one Award shape. They are kept as separate subclasses so
 * ResponseConvertExtentions can turn each list into its own dictionary keyed by daid.
 */
using System;
using System.Collections.Generic;

namespace app.web.api
{
		/// <summary>
		/// 当選情報ダウンロードAPI
		/// </summary>
		public class pr_download_drop_award : SignaturedApi<pr_download_drop_award.Response>
		{
				public static pr_download_drop_award create(){
						var instance = Api.create<pr_download_drop_award>();
						instance.setup<Response>(new Request
						{
								pid = ApiUtility.pid,
						});
						return instance;
				}

				public class Request : GetRequest
				{
						public int pid;

						public override int apiId { get{ return 14; } }
						public override string actionName { get{ return "pr_download_drop_award"; } }
						public override string toParameters()
						{
								string p = string.Empty;
								p += "&";p += "pid=" + pid;
								return p;
						}
				}
				
				public class Response : Api.Response
				{
						public List<Wallpaper> wallpapers;					// Array	
						public List<Dungeon> dungeons;					// Array
						public List<Monster> monsters;					// Array

						/// <summary>
						/// Null lists become empty before the per-item checks, so the loops below
						/// and the later conversions never see a null list.
						/// </summary>
						public override void check()
						{
								if(wallpapers == null) wallpapers = new List<Wallpaper>();
								if(dungeons == null) dungeons = new List<Dungeon>();
								if(monsters == null) monsters = new List<Monster>();
								foreach(Wallpaper e in wallpapers) e.check();
								foreach(Dungeon e in dungeons) e.check();
								foreach(Monster e in monsters) e.check();
						}

						// 壁紙、近くの人
						public class Award
			      {
								public int daid;					// Int
								public int seq;					// Int
								public int op;					// Int
								public int imgid;					// Int
								public List<int> drops;					// IntArray
								public string name;					// String
								public string begin;					// String
								public string finish;					// String

								public void check()
								{
										// The converted values are discarded, so check only passes
										// on any exceptions or side effects of ToDateTime.
										begin.ToDateTime ();
										finish.ToDateTime ();
								}
						}

					

						/// <summary>
						/// These empty subclasses give each list its own type without adding
						/// members.
						/// </summary>
						public class Wallpaper : Award { }

						public class Dungeon : Award { }
							
						public class Monster : Award {  }
				}
		}
}
