/*
 * Carries one location fix. It is either copied from a Gps.Data reading together with its service
 * status, or built from a bare longitude and latitude with zero altitude and accuracy.
 */
using UnityEngine;
using System;
using app.system;
using app.system.location;

namespace app.data
{
	[Serializable]
	public class GpsLocation
	{
		public string mode;
		public double longitude;    //経度
		public double latitude;     //緯度
		public double altitude;     //高度
		public double horizontalAccuracy;   //水平方向精度
		public double verticalAccuracy;     //垂直方向精度
		public DateTime date; //緯度が確定した時刻
		public LocationServiceStatus status; //位置情報サービスにアクセスするための状態
		
		public GpsLocation()
		{
		}
		
		public GpsLocation (Gps.Data _data, LocationServiceStatus _status)
		{
			longitude = _data.longitude;
			latitude = _data.latitude;
			altitude = _data.altitude;
			horizontalAccuracy = _data.horizontalAccuracy;
			verticalAccuracy = _data.verticalAccuracy;
			// Treats timestamp as seconds since the Unix epoch in UTC and converts the result to
			// device local time; for example, 3600 gives one hour after the epoch, shown in local
			// time.
			date = new System.DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( _data.timestamp ).ToLocalTime();
			mode = _data.mode;
			status = _status;
		}
		
		public GpsLocation (double _longitude, double _latitude)
		{
			longitude = _longitude;
			latitude = _latitude;
			altitude = 0.0f;
			horizontalAccuracy = 0.0f;
			verticalAccuracy = 0.0f;
			// Stamps the current local time and reports Running, matching the status a live fix
			// carries; mode is left null.
			date = DateTime.Now;
			status = LocationServiceStatus.Running;
		}

		public bool isValid ()
		{
			return	true ;
		}
	}	
}
