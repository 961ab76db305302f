/*
 * Keeps a bounded history of GPS fixes from app.service.LocationService and publishes the newest
 * one. update reads the service's last location and appends valid fixes through the
 * currentGpsLocation setter. It then compares the newest fix with the one before it to update
 * DataInterface.lastLocation, and pushes the fix to DataInterface.locationInfo, or pushes null
 * while a search runs. The history is padded with two default locations whenever it holds fewer
 * than two, so reads of the last two entries have values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using MiniJSON;
using briteren;
using briteren.framework.request;
using app;
using app.data;
using app.service;
using met = app.service.LocationService;


namespace app.system.location
{
	public class LocationManager
	{
		/// <summary>
		/// 座標履歴機能の容量。
		/// </summary>
		static int GpsLocationHistoryCapacity = 100;

		/// <summary>
		/// GPS座標の履歴。currentGpsLocationに座標をいれたタイミングでこちらに追加する。
		/// </summary>
		static List<GpsLocation> _locationHistory = new List<GpsLocation>();

		/// <summary>
		/// GPSサーチ中は直前に取得できたGPS座標を返す
		/// </summary>
		public static GpsLocation currentGpsLocation
		{
			get
			{
				if (isSearchingGps)
				{
					return DataInterface.lastLocation;
				}

				if (locationHistory.Count > 0)
				{
					return locationHistory[locationHistory.Count - 1];
				}

				return Define.defaultLocation;
			}
			set
			{
				if (value != null)
				{
					// Reading locationHistory pads the list first; once it holds more than
					// GpsLocationHistoryCapacity entries, the oldest is dropped before the new fix
					// is appended.
					if (locationHistory.Count > GpsLocationHistoryCapacity)
					{
						locationHistory.RemoveAt(0);
					}

					if (_locationHistory.Count < 2)
					{
						locationHistory.Add(value);
					}
					locationHistory.Add(value);
				}
			}
		}

		/// <summary>
		/// 過去の座標情報の履歴。
		/// なければ補完してとりあえず二つゲットする。
		/// </summary>
		public static List<GpsLocation> locationHistory
		{
			get
			{
				if (_locationHistory.Count < 2)
				{
					_locationHistory.Add(Define.defaultLocation);
					_locationHistory.Add(Define.defaultLocation);
				}

				return _locationHistory;
			}
		}


		//! 位置情報は変わったか
		public static bool isLocationChanged
		{
			get
			{
				if (_locationHistory.Count < 2)
				{
					return false;
				}

				// True when currentGpsLocation differs from the second-last entry in longitude,
				// latitude or status; for example, history [A, B, C] compares C with B.
				return !((currentGpsLocation.longitude == _locationHistory[_locationHistory.Count - 2].longitude &&
				currentGpsLocation.latitude == _locationHistory[_locationHistory.Count - 2].latitude &&
				currentGpsLocation.status == _locationHistory[_locationHistory.Count - 2].status));
			}
		}

		/// <summary>
		/// LocationServiceがGPSサーチ中かどうか
		/// </summary>
		public static bool isSearchingGps
		{
			get
			{
				return service.LocationService.isSearchingGps;
			}
		}

		//! 更新
		//! 位置情報を更新する
		//! @return bool 正常に位置情報の取得に成功したかどうか
		public static bool update()
		{
			if (isSearchingGps)
			{
				// GPSサーチ中は終わるまでは古い値を使う
				DataInterface.locationInfo.SetValueAndForceNotify(null); //!< 無効発信
				return false;
			}

			GpsLocation location = service.LocationService.getLastLocation();

			if (location == null)
			{
				return false;
			}

			//! 取得できた位置情報が無効だった場合
			if (!location.isValid())
			{
				Debug.Log("無効なGPSデータ:低精度");
				return true;
			}

			// Stored before the change check, because isLocationChanged compares the newest entry
			// with the one before it.
			currentGpsLocation = location;

			if (isLocationChanged)
			{
				DataInterface.lastLocation = location; //!< 移動を検出した
			}
			DataInterface.locationInfo.SetValueAndForceNotify(location);

			return true;
		}

		// ----------------------------------------------------------------
		// ① 位置情報の取得状態

		//! 位置情報が有効になってるかどうか(使用の同意をしているかとかはまた別の要素として)
		public static bool isLocationServiceEnable()
		{
			return LocationServiceUtil.ChkLocationSetting();
		}

		//! モック設定されているかどうか
		public static bool isMockLocationEnable()
		{
			return LocationServiceUtil.isMockLocationEnable();
		}


		//! 設定アプリの位置情報設定を起動する
		public static void intentLocationServiceEnable()
		{
			LocationServiceUtil.LocationServiceSetting();
		}

		//! 開発者オプションの，モック位置情報を外すページを起動する
		public static void intentDevelopmentServiceDisable()
		{
			LocationServiceUtil.IntentDevelopmentService();
		}
	}
}
