/*
 * Turns a pr_get_maps response into treasure points bucketed by the first five characters of each
 * point's geohash. Five converters each map one response list to typed point objects.
 * toTreasurePointsDictionary then appends the beacon and px points to the event list. It keeps a
 * current or next normal point only if no point in that combined list lies within
 * D_COMPARE_DISTANCE of it. Finally it buckets the surviving normal points, followed by every
 * event-type point.
 */
using System;
using System.Collections.Generic;
using app.web.api;
using app.data;
using sharonjl.utils;
using app.system.location;

public static class TreasurePointConvertExtentions
{
	/// <summary>
	/// Inclusive limit: a normal point at distance 200 or less from any event-type point is
	/// dropped; the unit is whatever MapCalculator.Distance returns.
	/// </summary>
	private static double D_COMPARE_DISTANCE = 200;

	public static Dictionary<string, TreasurePoints> toTreasurePointsDictionary(this pr_get_maps.Response self)
	{
		var result = new Dictionary<string, TreasurePoints>();

		var currentPoints = self.toCurrentTreasurePoint();//特殊点
		var nextPoints    = self.toNextTreasurePoint();//特殊点
		var eventPoints   = self.toEventTreasurePoint();//普通点
		var eventBeaconTreasurePoints = self.toEventBeaconTreasurePoint();
		var pxTreasurePoints = self.toPxTreasurePoint();

		// Appended before filtering, so beacon and px points also suppress nearby normal points
		// and are bucketed with the event points afterwards.
		eventPoints.AddRange(eventBeaconTreasurePoints);
		eventPoints.AddRange(pxTreasurePoints);

		var normalPoints  = new TreasurePoints();//同じ座標のトレジャーを除いたもの

		// Both calls fill the same normalPoints, so surviving current points come before surviving
		// next points; current and next points are never compared with each other.
		同一座標のトレジャーを省く(normalPoints, currentPoints, eventPoints);
		同一座標のトレジャーを省く(normalPoints, nextPoints, eventPoints);

		add(result, normalPoints);
		add(result, eventPoints);

		return result;
	}

	/// <summary>
	/// Decodes each normal point once, then scans the event-type points until one is within range;
	/// with an empty comparison list every normal point is kept. Cost grows as normal count times
	/// event count, with one decode per comparison.
	/// </summary>
	private static TreasurePoints 同一座標のトレジャーを省く(
		TreasurePoints result,
		TreasurePoints normalPoints,
		TreasurePoints eventTreasurePoints
	){
		foreach(var point in normalPoints){
			bool isDoublePoint = false;

			var points = Geohash.Decode(point.geo);

			foreach(var compare in eventTreasurePoints){
				
				if(GetDistance(compare.geo, points[0], points[1]) <= D_COMPARE_DISTANCE){
					isDoublePoint = true;
					break;
				}
			}

			if(!isDoublePoint){
				result.Add(point);
			}
		}

		return result;
	}

	private static double GetDistance(string geoHash, double latitude, double longitude)
	{
		var points = Geohash.Decode(geoHash);

		return MapCalculator.Distance(latitude, longitude, points[0], points[1]);
	}

	/// <summary>
	/// Keys on geo.Substring(0, 5), e.g. "xn76urx" goes to bucket "xn76u"; a geo shorter than five
	/// characters throws ArgumentOutOfRangeException.
	/// </summary>
	private static void add(Dictionary<string, TreasurePoints> result, TreasurePoints treasurePoints)
	{
		foreach(var listupPoint in treasurePoints)
		{
			var geohash5 = listupPoint.geo.Substring(0, 5);

			if(!result.ContainsKey(geohash5)){
				result[geohash5] = new TreasurePoints();
			}

			result[geohash5].Add(listupPoint);
		}
	}

	public static TreasurePoints toCurrentTreasurePoint(this pr_get_maps.Response self)
	{
		var result = new TreasurePoints();

		foreach(var treasureTemp in self.ntre){

			var treasurePoint = new CurrentNormalTreasurePoint {
				map_id = treasureTemp.map_id,
				stampType = treasureTemp.stype,
				geo = treasureTemp.geo,
				finish = self.ntime.ToDateTime(),
			};

			result.Add(treasurePoint);
		}

		return result;
	}

	/// <summary>
	/// Next points run from ntime, when the current points finish, to nntime.
	/// </summary>
	public static TreasurePoints toNextTreasurePoint(this pr_get_maps.Response self)
	{
		var result = new TreasurePoints();

		foreach(var treasureTemp in self.nntre){

			var treasurePoint = new NextNormalTreasurePoint {
				map_id = treasureTemp.map_id,
				stampType = treasureTemp.stype,
				geo = treasureTemp.geo,
				begin = self.ntime.ToDateTime(),
				finish = self.nntime.ToDateTime(),
			};

			result.Add(treasurePoint);
		}

		return result;
	}

	public static TreasurePoints toEventTreasurePoint(this pr_get_maps.Response self)
	{
		var result = new TreasurePoints();
		
		foreach(var treasureTemp in self.etre){

			var treasurePoint = new EventTreasurePoint {
				map_id = treasureTemp.map_id,
				stampType = treasureTemp.stype,
				geo = treasureTemp.geo,
				begin = treasureTemp.begin,
				finish = treasureTemp.finish,
			};

			result.Add(treasurePoint);
		}

		return result;
	}

	public static TreasurePoints toEventBeaconTreasurePoint(this pr_get_maps.Response self)
	{
		var resultGroups = new TreasurePoints();
		
		foreach(var treasureTemp in self.ebtre){

			var treasurePoint = new EventBeaconTreasurePoint {
				map_id = treasureTemp.map_id,
				stampType = treasureTemp.stype,
				geo = treasureTemp.geo,
				begin = treasureTemp.begin,
				finish = treasureTemp.finish,
				name = treasureTemp.name,
			};

			// Splits option on '&', dropping empty pieces, and hands the pieces to setupBeaconId.
			var beaconOpts = treasureTemp.option.Split(new string[]{"&"}, System.StringSplitOptions.RemoveEmptyEntries);
			treasurePoint.setupBeaconId(beaconOpts);

			resultGroups.Add(treasurePoint);
		}

		return resultGroups;
	}

	public static TreasurePoints toPxTreasurePoint(this pr_get_maps.Response self)
	{
		var resultGroups = new TreasurePoints();
		
		foreach(var treasureTemp in self.pxtre){

			var treasurePoint = new PxTreasurePoint {
				map_id = treasureTemp.map_id,
				stampType = treasureTemp.stype,
				geo = treasureTemp.geo,
				begin = treasureTemp.begin,
				finish = treasureTemp.finish
			};

			resultGroups.Add(treasurePoint);
		}

		return resultGroups;

	}
}
