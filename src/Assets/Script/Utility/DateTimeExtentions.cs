/*
 * Date helpers: a day that rolls over at 04:00, Unix seconds, and parsing of compact timestamp
 * strings.
 */
using UnityEngine;
using System;
using briteren.framework.localsave;

public static class DateTimeExtentions
{
	private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1,0,0,0,0);//UNIX時間の基点

	public static DateTime toPadDate(this DateTime self)
	{
		// Subtracting four hours before taking Date makes 03:59 belong to the previous day.
		return self.AddHours(-4).Date;
	}

	public static long ToUnixTime( this DateTime dateTime )
	{
		dateTime = dateTime.ToUniversalTime();
		return (long)(dateTime - UNIX_EPOCH).TotalSeconds;
	}

	public static DateTime ToDateTime(this string self)
	{
		var format = "yyyyMMddHHmmss";
		// Expects yyMMddHHmmss and prefixes "20" as the century; ParseExact throws on any other
		// length or layout.
		return DateTime.ParseExact("20" + self, format, null);
	}
}
