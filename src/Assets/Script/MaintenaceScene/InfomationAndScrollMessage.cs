/*
 * Holds maintenance information text plus today's and next-day scroll messages, and picks which
 * scroll message to show by comparing the login server time with the client clock.
 */
using UnityEngine;
using System;
using briteren.framework.localsave;
using app.web.api;

namespace app.data
{
	public class InfomationAndScrollMessage
	{
		public string infomation;
		public string scrollMassage;
		public string scrollMassageNextDay;

		public static InfomationAndScrollMessage create( string mes , string smes,string nsmes )
		{
			var instance = new InfomationAndScrollMessage();
			instance.infomation = mes;
			instance.scrollMassage = smes;
			instance.scrollMassageNextDay = nsmes;
			return instance;
		}

		public string	message
		{
			get
			{
				//まだ何もデータが入っていない場合nullが入ります、
				System.Nullable<DateTime> serverTime = ApiCrypto.serverTimeOnLogin;
				// Both times are shifted back four hours by toPadDate before comparing days. A
				// login at 03:00 counts as the previous day, so at 05:00 that same morning the
				// next-day text already shows; with no server time, today's text is returned.
				if( serverTime != null && serverTime.Value.toPadDate() < Framework.clientTime.toPadDate())
				{
					return scrollMassageNextDay;
				}
				return scrollMassage;
			}
		}
	}
}
