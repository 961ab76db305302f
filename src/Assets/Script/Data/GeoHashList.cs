/*
 * Builds the list of geohash cells that cover a box around a point, and can join them into a
 * comma-separated string. setup turns the radius and Define.GeoHash.TileSize into degree offsets
 * with MapCalculator. It then walks rows from the north edge southward, and within each row walks
 * columns from the west edge eastward. Each step probes forward in two-thirds-tile increments
 * until the geohash at the configured precision changes, then jumps to the decoded centre of the
 * new cell. LoadTile adds the hash of every visited point.
 */
using System.Collections.Generic;
using sharonjl.utils;
using app.system.location;

namespace app.data
{
	public class GeoHashList : List<string> 
	{
		public static GeoHashList create(double longitude, double latitude, float radius )
		{
			var instance = new GeoHashList();
			instance.setup(longitude, latitude, radius );
			return instance;
		}

		public void setup(double longitude, double latitude, float radius )
		{
			// Each probe moves two thirds of a tile on each axis. The longitude step depends on
			// latitude because a degree of longitude covers less distance away from the equator.
			var addLongitude = MapCalculator.GetLongitudeDegree(latitude, Define.GeoHash.TileSize) / 3 * 2;
			var addLatitude = MapCalculator.GetLatitudeDegree(Define.GeoHash.TileSize) / 3 * 2;

			var defaultLongitude = MapCalculator.GetLongitudeDegree(latitude, radius);
			// The east edge uses radius plus half a tile while the west edge uses radius alone;
			// the south edge below also adds half a tile, so the box reaches further east and
			// south.
			var defaultAddLongitude = MapCalculator.GetLongitudeDegree(latitude, radius + Define.GeoHash.TileSize/2);

			var defaultLatitude = MapCalculator.GetLatitudeDegree(radius);

			// Index 0 holds latitude and index 1 longitude, the same order the step helpers read
			// from Geohash.Decode.
			double[] longLatRightTop = new double[2];
			longLatRightTop[1] = longitude + defaultAddLongitude;
			longLatRightTop[0] = latitude + defaultLatitude;

			defaultLatitude  = MapCalculator.GetLatitudeDegree(radius + Define.GeoHash.TileSize/2);
			
			double[] longLatLeftBottom = new double[2];
			longLatLeftBottom[1] =  longitude - defaultLongitude;
			longLatLeftBottom[0] =  latitude - defaultLatitude;

			// Rows are probed at the west-edge longitude, and the loop ends once the next cell
			// centre is at or south of the south edge.
			for (double locationLatitude = longLatRightTop[0]; locationLatitude > longLatLeftBottom[0]; locationLatitude = GetBottomGeoTile(longLatLeftBottom[1], locationLatitude, addLatitude ))
			{
				// Columns restart at the west edge for every row, and a row ends once the next
				// cell centre reaches the east edge.
				for (double locationLongitude = longLatLeftBottom[1]; locationLongitude < longLatRightTop[1]; locationLongitude = GetRightGeoTile(locationLongitude, locationLatitude, addLongitude ))
				{
					LoadTile( locationLongitude, locationLatitude );
				}
			}
			
		}
		
		private static double[] GetGeoTile( double longitude, double latitude )
		{
			var hash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			return sharonjl.utils.Geohash.Decode( hash );
		}

		/// <summary>
		/// Moves east by addLongitude until the encoded hash differs from the starting one, then
		/// returns the longitude of that new cell's centre. A zero step would never change the hash
		/// and would loop forever.
		/// </summary>
		private static double GetRightGeoTile( double longitude, double latitude, double addLongitude )
		{
			var hash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			var scanHash = hash;
			
			do
			{				
				longitude = longitude + addLongitude;
				scanHash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			}while( hash == scanHash );

			var decodeResult = sharonjl.utils.Geohash.Decode( scanHash );

			return decodeResult[1];
		}

		/// <summary>
		/// Same scan as GetRightGeoTile, moving south and returning the latitude of the first
		/// differing cell's centre.
		/// </summary>
		private static double GetBottomGeoTile( double longitude, double latitude, double addLatitude )
		{
			var hash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			var scanHash = hash;
			
			do
			{				
				latitude = latitude - addLatitude;
				scanHash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			} while( hash == scanHash );
			
			var decodeResult = sharonjl.utils.Geohash.Decode( scanHash );

			return decodeResult[0];
		}

		private static double GetLeftGeoTile( double longitude, double latitude, double addLongitude )
		{
			var hash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			var scanHash = hash;
			
			do
			{				
				longitude = longitude - addLongitude;
				scanHash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			}while( hash == scanHash );

			var decodeResult = sharonjl.utils.Geohash.Decode( scanHash );
			
			return decodeResult[1];
		}

		private double GetUpperGeoTile( double longitude, double latitude, double addLatitude )
		{
			var hash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			var scanHash = hash;
			
			do
			{				
				latitude = latitude + addLatitude;
				scanHash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );
			} while( hash == scanHash );
			
			var decodeResult = sharonjl.utils.Geohash.Decode( scanHash );

			return decodeResult[0];
		}

		private void LoadTile( double longitude, double latitude )
		{
			// Geohash.Encode takes latitude before longitude. The list does not check for
			// duplicates, so a repeated cell is added again.
			var hash = sharonjl.utils.Geohash.Encode( latitude, longitude, Define.GeoHash.Precision );

			Add( hash );
		}

		//ジオタイルの一覧を文字列化したものを返す
		public override string ToString ()
		{
			string geoTileList = string.Empty;

			// Joins the hashes with commas, so ["ab","cd"] gives "ab,cd"; Substring drops the
			// trailing comma. An empty list returns an empty string.
			if (Count > 0) {

				foreach( var hash in this)
				{
					geoTileList += hash;
					geoTileList += ",";
				}
				
				geoTileList = geoTileList.Substring(0, geoTileList.Length - 1);
				
			}

			return geoTileList;
		}
	}
}
