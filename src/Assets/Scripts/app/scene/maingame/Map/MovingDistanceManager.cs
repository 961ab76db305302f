/*
 * Adds walked distance in metres to today's activity info, using filtered GPS updates. Start drops
 * null readings, readings whose service is not running, readings the location manager reports as
 * unchanged, readings with horizontal accuracy of 70 or more, readings at 0,0, and readings that
 * arrive 21 s or more after the last accepted one, or not after it. GetMovingDistance keeps a
 * sliding history of readings with per-step time, speed and distance. Once it has five entries, it
 * compares the jump from a reference position with a threshold built from the recent average time
 * and accuracy, and counts the jump only when it reaches that threshold. Breadcrumbs are placed
 * along the way.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// 移動距離を計算クラス
/// </summary>
public class MovingDistanceManager : briteren.framework.util.MonoBehaviourEx
{

	//------------------------------------------------------------
	// 構造体
	//------------------------------------------------------------

	/// <summary>
	/// 位置情報/移動情報
	/// </summary>
	public class LocationInfo
	{
		/// <summary>
		/// 現在位置情報
		/// </summary>
		public app.data.GpsLocation location;

		/// <summary>
		/// 移動時間
		/// </summary>
		public double time;

		/// <summary>
		/// 速度
		/// </summary>
		public double speed;

		/// <summary>
		/// 移動距離
		/// </summary>
		public double length;

		public LocationInfo (app.data.GpsLocation _location, double _time, double _speed, double _length)
		{
			location = _location;
			time = _time;
			speed = _speed;
			length = _length;
		}
	}

	/// <summary>
	/// Entries needed before any distance is counted; GetAverage also averages over exactly this
	/// many latest entries.
	/// </summary>
	private static readonly int START_COUNT = 5;
	/// <summary>
	/// Before each add the oldest entry is removed when the count exceeds 15, so the history holds
	/// at most 16 entries.
	/// </summary>
	private static readonly int MAX_COUNT = 15;

	/// <summary>
	/// Reference position from which the next counted distance is measured; set by the first
	/// reading and restored whenever a later reading is not counted.
	/// </summary>
	private double m_LongitudeAve = 0;
	private double m_LatitudeAve = 0;
	private UniRx.Tuple<int,float,float> m_Average = null;
	
	/// <summary>
	/// Readings at or above this horizontal accuracy are ignored.
	/// </summary>
	private static double ENABLE_ACCURACY_THRESHOLD1 = 70;

	public List<LocationInfo> orgLocationList = new List<LocationInfo>();

	/// <summary>
	/// Last reading that passed the earlier filters, used only for the time-gap check.
	/// </summary>
	private app.data.GpsLocation m_LastLocation;
	public void Start(){

		//新しい位置情報を検知したら
		app.data.DataInterface.locationInfo.Subscribe (location => {
			
			if (location == null) {
				return;
			}
			
			if (location.status != LocationServiceStatus.Running) {
				return;
			}

			if(!app.LocationManager.isLocationChanged){
				return;
			}

			//精度が低かったら
			if(location.horizontalAccuracy >= ENABLE_ACCURACY_THRESHOLD1){
				return;
			}

			//長緯度が０ならしない
			if(location.longitude == 0 && location.latitude == 0){
				return;
			}

			//チラつきの間と一緒だったら
			if(m_LastLocation != null){
				
				TimeSpan ts = location.date -  m_LastLocation.date;
				
				// For example, a reading 25 s after the previous one becomes the new
				// m_LastLocation but adds no distance.
				if(ts.TotalSeconds >= 21 || ts.TotalSeconds <= 0){
					m_LastLocation = location;
					return ;
				}
			}

			m_LastLocation = location;

			//移動距離を求める
			double movingDistance = GetMovingDistance(location);

			//移動距離を加算
			app.data.TodaysActivityInfo info = app.data.DataInterface.todaysActivityInfo.Value;
			// The distance is truncated to whole metres before it is added, so 12.9 m adds 12.
			info.movingDistance += (int)movingDistance;
			app.data.DataInterface.todaysActivityInfo.SetValueAndForceNotify(info);
			
		}).AddTo (gameObject);
	}

	/// <summary>
	/// 移動距離を取得
	/// </summary>
	/// <returns>The moving distance.</returns>
	/// <param name="location">Location.</param>
	public double GetMovingDistance(app.data.GpsLocation location){
		
		// Saved so the reference can be restored when this reading is not counted.
		double orgLongitudeAve = m_LongitudeAve;
		double orgLatitudeAve= m_LatitudeAve;
		
		m_LongitudeAve = location.longitude;
		m_LatitudeAve = location.latitude;
		
		if(orgLocationList.Count > 0){
			
			//前回の位置情報との差を計算
			TimeSpan ts = location.date - orgLocationList[orgLocationList.Count-1].location.date;
			
			//１秒未満なら無視
			if(ts.TotalSeconds < 1){
				
				// A reading less than 1 s after the newest history entry is discarded, and neither
				// the history nor the reference changes.
				m_LongitudeAve = orgLongitudeAve;
				m_LatitudeAve = orgLatitudeAve;
				
				return 0;
			}
			
			double dist = MapCalculator.Distance(location.latitude, location.longitude, orgLocationList[orgLocationList.Count-1].location.latitude, orgLocationList[orgLocationList.Count-1].location.longitude);
			
			//速度(km/h)を算出
			double speed = 0;
			if( ts.TotalSeconds > 0 ){
				// Converts metres per interval to km/h, for example 10 m over 5 s gives 10 × 720 /
				// 1000 = 7.2 km/h.
				speed = (dist * (3600/ts.TotalSeconds))/1000;				
			}
			
			//一定数を超えたら
			if(orgLocationList.Count > MAX_COUNT){
				orgLocationList.RemoveAt(0);
			}
			
			MovingDistanceManager.LocationInfo points = new LocationInfo(location, ts.TotalSeconds, speed, dist);
			orgLocationList.Add(points);
		}else{
			// The first reading stores zero step values, and since nothing is restored here it
			// becomes the reference position.
			MovingDistanceManager.LocationInfo points = new LocationInfo(location, 0, 0, 0);
			orgLocationList.Add(points);
			
			BreadCrumb.Load(location.longitude, location.latitude, 2, Rader.instance.breadCrumbsRoot);
			return 0;
			
		}
		
		// Until five entries exist, readings only drop a breadcrumb and the reference stays put.
		if(orgLocationList.Count < START_COUNT){
			
			BreadCrumb.Load(location.longitude, location.latitude, 2, Rader.instance.breadCrumbsRoot);
			
			m_LongitudeAve = orgLongitudeAve;
			m_LatitudeAve = orgLatitudeAve;
			
			return 0;
		}
		
		UniRx.Tuple<double,double,double,double> average = GetAverage();
		
		double compairLength = 0;
		
		// Item1 is the average step time in seconds and Item4 the average accuracy; for example 5
		// s and accuracy 25 give 5 × 30 + 25 × 10 = 400 m, while an average time of 15 s or more,
		// or an accuracy of 60 or more, gives 1000 m.
		if(average.Item4 < 20 && average.Item1 < 15){
			compairLength = (average.Item1 * 20) + average.Item4;
		}else if(average.Item4 < 30 && average.Item1 < 15){
			compairLength = (average.Item1 * 30) + (average.Item4 * 10);
		}else if(average.Item4 < 40 && average.Item1 < 15){
			compairLength = (average.Item1 * 40) + (average.Item4 * 20);
		}else if(average.Item4 < 50 && average.Item1 < 15){
			compairLength = (average.Item1 * 50) + (average.Item4 * 30);
		}else if(average.Item4 < 60 && average.Item1 < 15){
			compairLength = (average.Item1 * 60) + (average.Item4 * 40);
		}else{
			compairLength = 1000;
		}
		
		//現在地の移動距離
		double result = MapCalculator.Distance(location.latitude, location.longitude, orgLatitudeAve, orgLongitudeAve);
		// A jump below the threshold counts as no movement, so the reference is kept and the
		// breadcrumb goes at the raw reading.
		if(result < compairLength){
			
			m_LongitudeAve = orgLongitudeAve;
			m_LatitudeAve = orgLatitudeAve;
			BreadCrumb.Load(location.longitude, location.latitude, 2, Rader.instance.breadCrumbsRoot);
			return 0;
		}
		
		// Otherwise the reference stays at this reading, set earlier in the method, and its
		// distance is returned.
		BreadCrumb.Load(m_LongitudeAve, m_LatitudeAve, 2, Rader.instance.breadCrumbsRoot);
		
		return result;
	}

	/// <summary>
	/// 平均値を取得＋精度の平均を追加
	/// </summary>
	/// <returns>いろいろな平均値 1:時間の平均,2:速度平均,3:移動距離,4:精度平均</returns>
	UniRx.Tuple<double,double,double,double> GetAverage(){

		// Only called once the history has at least START_COUNT entries, so the loop start index
		// is never negative; the caller reads only the time and accuracy averages.
		double time = 0;
		double speed = 0;
		double length = 0;
		double aveAccuracy = 0;

		for(int i = orgLocationList.Count - START_COUNT; i < orgLocationList.Count; i++){

			time += orgLocationList[i].time;
			speed += orgLocationList[i].speed;
			length += orgLocationList[i].length;
			aveAccuracy += orgLocationList[i].location.horizontalAccuracy;
		}
		
		time = time/START_COUNT;
		speed = speed/START_COUNT;
		length = length/START_COUNT;
		aveAccuracy = aveAccuracy / START_COUNT;

		return UniRx.Tuple.Create(time, speed, length, aveAccuracy);

	}


}
