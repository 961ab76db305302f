using System;
using UnityEngine;
using UniRx;

	public static class MapCalculator
	{

		/// 赤道半径(メートル)
		private static double EQUATOR_RADIUS = 6378137;
		
		/// 極半径(メートル)
		private static double POLE_RADIUS = 6356752.314;
		/// <summary>
		/// 指定したズームレベルにおいて与えられた経度をタイル座標系（TMS）X に変換して返す。<br />
		/// 与えられる経度は -180 ～ 180 の範囲。
		/// </summary>
		/// <param name="longitude">タイル座標系の X に変換する経度</param>
		/// <param name="zoom">ズームレベル</param>
		/// <returns>引数で与えられた経度を変換した 2 ^ zoom で正規化されたタイル座標系X</returns>
		public static int LongitudeToX( double longitude, int zoom ) {
			// Pixel space with 256-pixel tiles. The world is 2^(zoom+8) pixels wide and max_y is
			// half of that. At zoom 0, longitude 0 gives 128 and 180 gives 256.
			double max_y = Math.Pow( 2, zoom + 7 );
			double max_x = max_y * 2;
			double units_per_degree_x = max_x / 360;
		
			// Adding 0.5 before the int cast rounds non-negative values to the nearest pixel.
			return (int)( max_y + longitude * units_per_degree_x + 0.5 );
		}
	
		/// <summary>
		/// 指定したズームレベルにおいて与えられた緯度をタイル座標系（TMS）Y に変換して返す。<br />
		/// 与えられる緯度は北緯 85.05113 ～ 南緯 85.05113 の範囲となる。
		/// </summary>
		/// <param name="latitude">タイル座標系の Y に変換する緯度</param>
		/// <param name="zoom">ズームレベル</param>
		/// <returns>引数で与えられた緯度を変換した 2 ^ zoom で正規化されたタイル座標系Y</returns>
		public static int LatitudeToY( double latitude, int zoom ) {
			double max_y = Math.Pow( 2, zoom + 7 );
			double max_x = max_y * 2;
			double units_per_degree_yx = max_x / ( 2 * Math.PI );
		
			// Clamping sin(latitude) to ±0.9999 keeps the log argument finite near the poles.
			latitude = Math.Min( Math.Max( Math.Sin( latitude * ( Math.PI / 180 ) ), -0.9999 ), 0.9999 );
		
			// Y grows southward from the top edge; latitude 0 gives max_y.
			return (int)( max_y - 0.5 * Math.Log( ( 1 + latitude ) / ( 1 - latitude ) ) * units_per_degree_yx + 0.5 );
		}
	
		/// <summary>
		/// 指定したズームレベルにおける、タイル座標系 X から経度への変換を行う。
		/// </summary>
		/// <param name="x">経度に変換する対象のタイル座標系の X。</param>
		/// <param name="zoom">ズームレベル。</param>
		/// <returns>タイル座標系 X をズームレベルで割って正規化された経度。</returns>
		public static double  XToLongitude( int x, int zoom ) {
			// Inverse of LongitudeToX without rounding. At zoom 0, x = 128 gives 0.
			return x / Math.Pow( 2, zoom + 8 ) * 360 - 180;
		}
		
		/// <summary>
		/// 指定したズームレベルにおける、タイル座標系 Y から緯度への変換を行う。
		/// </summary>
		/// <param name="y">緯度に変換する対象のタイル座標系の Y。</param>
		/// <param name="zoom">ズームレベル。</param>
		/// <returns>タイル座標系 Y をズームレベルで割って正規化された緯度。</returns>
		public static double  YToLatitude( int y, int zoom ) {
			var i = Math.Pow( Math.E, ( 0.5 - y / Math.Pow( 2, zoom + 8 ) ) * 4 * Math.PI );
			return Math.Asin( ( i - 1 ) / ( i + 1 ) ) * 180 / Math.PI;
		}
		
		/// <summary>
		/// 緯度方向への 1 ドットあたりの距離（緯度）を求める。<br />
		/// 与えられたパラメータについては、求めたい距離を含む横一列のドットの Y 座標をパラメータに指定すれば OK である。
		/// </summary>
		/// <param name="y">横一列のドットの Y 座標をタイル座標系 Y に変換したもの。</param>
		/// <param name="zoom">ズームレベル。</param>
		/// <returns>指定されたドットの Y 座標に対応する緯度方向への 1 ドットあたりの距離（緯度）。</returns>
		public static double LongitudePerPixel( int y, int zoom ) {
			// Divides by 2^zoom, not 2^(zoom+8), so y here is a tile row. The result is the
			// latitude span of that row divided by 256.
			var tile1 = Math.Pow( Math.E, ( 0.5 - y / Math.Pow( 2, zoom ) ) * 4 * Math.PI );
			var tile2 = Math.Pow( Math.E, ( 0.5 - ( y + 1 ) / Math.Pow( 2, zoom ) ) * 4 * Math.PI );
			return ( Math.Asin( ( tile1 - 1 ) / ( tile1 + 1 ) ) - Math.Asin( ( tile2 - 1 ) / ( tile2 + 1 ) ) ) * 180 / Math.PI / 256;
		}
		public static double LongitudePerTile( int y, int zoom ) {
			var tile1 = Math.Pow( Math.E, ( 0.5 - y / Math.Pow( 2, zoom ) ) * 4 * Math.PI );
			var tile2 = Math.Pow( Math.E, ( 0.5 - ( y + 1 ) / Math.Pow( 2, zoom ) ) * 4 * Math.PI );
			return ( Math.Asin( ( tile1 - 1 ) / ( tile1 + 1 ) ) - Math.Asin( ( tile2 - 1 ) / ( tile2 + 1 ) ) ) * 180 / Math.PI;
		}

		
		/// <summary>
		/// 経度方向への 1 ドットあたりの距離（経度）を求める。<br />
		/// </summary>
		/// <param name="zoom">ズームレベル。</param>
		/// <returns>経度方向への 1 ドットあたりの距離（経度）。</returns>
		public static double LatitudePerPixel( int zoom ) {
			// Degrees of longitude per pixel. At zoom 0 this is 360 / 256 ≈ 1.406.
			return 360 / Math.Pow( 2, zoom + 8 );
		}

		public static double LatitudePerTile( int zoom ) {
			return 360 / Math.Pow( 2, zoom );
		}

		public static UniRx.Tuple<int,int,int,int,int,int> GetWordmapInfo( double _longitude, double _latitude, int _zoomLv ){
			// タイル座標系変換
			int x = MapCalculator.LongitudeToX( _longitude, _zoomLv );
			int y = MapCalculator.LatitudeToY( _latitude, _zoomLv );
	
			// Division and modulo are only meaningful for non-negative pixel coordinates: the tile
			// index and the pixel within the tile.
			int tileX = x / 256;
			int tileY = y / 256;
			int pixelX = x % 256;
			int pixelY = y % 256;

			return UniRx.Tuple.Create(x , y , tileX , tileY , pixelX , pixelY);
		}

		//緯度経度2点間の距離計算
		public static double Distance(double lat1, double lng1, double lat2, double lng2)
		{
			double dist = 0.0;
			
			//誤差1m以内は同じ地点とみなす
			if(Math.Abs(lat1 - lat2) < 0.00001 && Math.Abs(lng1 - lng2) < 0.00001)
			{
				dist = 0;
			}
			else
			{
				//差を計算しやすくするためにラジアンへ変換
				lat1 = lat1 * Math.PI / 180;
				lng1 = lng1 * Math.PI / 180;
				lat2 = lat2 * Math.PI / 180;
				lng2 = lng2 * Math.PI / 180;
				
				//元の回転楕円体の半径を設定
				double a = EQUATOR_RADIUS;
				double b = POLE_RADIUS;
				
				//扁平率
				double f = (a - b) / a;
				
				//更成緯度
				double p1 = Math.Atan(b / a * Math.Tan(lat1));
				double p2 = Math.Atan(b / a * Math.Tan(lat2));
				
				//球面上の中心角
				double x = Math.Acos(Math.Sin(p1) * Math.Sin(p2) + Math.Cos(p1) * Math.Cos(p2) * Math.Cos(lng1 - lng2));
				
				//扁平率による補正量
				double g = f / 8 * (((Math.Sin(x) - x) * (Math.Pow(Math.Sin(p1) + Math.Sin(p2), 2)) / (Math.Pow(Math.Cos(x / 2), 2)))
				                     - ((Math.Sin(x) + x) * (Math.Pow((Math.Sin(p1) - Math.Sin(p2)), 2)) / (Math.Pow(Math.Sin(x / 2), 2))));
				
				// Result is in metres, since a is in metres.
				dist = a * (x + g);
				
			}
			
			return dist;
		}

		/// <summary>
		/// 指定した緯度と距離で経度は何度動くか
		/// </summary>
		/// <returns>The longitude degree.</returns>
		/// <param name="latitude">Latitude.</param>
		/// <param name="km">Km.</param>
		public static double GetLongitudeDegree(double latitude, double km){

			//360000m = 360° / (2πr) m/°
			double per1Degree = 360000 / (2 * Math.PI * (EQUATOR_RADIUS * Math.Cos(latitude * Math.PI/180)));

			return per1Degree * km;
		}	

		/// <summary>
		/// 指定した距離で緯度は何度動くか
		/// </summary>
		/// <returns>The latitude degree.</returns>
		/// <param name="km">KM.</param>
		public static double GetLatitudeDegree(double km){
			
			//360000m = 360° / (2πr) m/°
			double per1Degree = 360000 / (2 * Math.PI * POLE_RADIUS);
			
			return per1Degree * km;
		}	

		/// <summary>
		/// 指定した距離でマップ上で何ドット変化するか
		/// </summary>
		/// <param name="_longitude">Longitude.</param>
		/// <param name="_latitude">Latitude.</param>
		/// <param name="_zoomLv">Zoom lv.</param>
		/// <param name="_km">Km.</param>
		public static float GetDotLengethByMapDistance (double _longitude, double _latitude, int _zoomLv, float _km){

			double destLon = GetLongitudeDegree(_latitude, _km);

			//現在のx値
			double nowX = MapCalculator.LongitudeToX(_longitude, 20);

			//移動後のx値
			double distX = MapCalculator.LongitudeToX(_longitude + destLon, 20);

			//ベース解像度に変更
			double dotA = (float)(distX - nowX) / Math.Pow(2,(20 - _zoomLv));
			return (float)dotA;
		}
	}
