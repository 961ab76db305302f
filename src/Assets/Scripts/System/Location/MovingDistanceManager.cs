/*
 * Accumulates today's moving distance from GPS fixes. Start subscribes to
 * DataInterface.locationInfo and drops fixes that are null, not running, first-time, too
 * inaccurate, at 0/0, or too far in time from the previous fix. Every remaining fix goes to
 * GetMovingDistance. That method keeps a rolling list of fixes, each with its time gap, speed and
 * leg distance, and uses GetAverage over the newest START_COUNT entries to pick a jitter
 * threshold. m_LongitudeAve/m_LatitudeAve hold the last accepted anchor point; they are rolled
 * back whenever a fix is not accepted. The returned distance is truncated to int and added to
 * todaysActivityInfo.
 */
namespace app.system.location
{
    using UnityEngine;
    using UniRx;
    using app.data;
    using app.system;
    using System.Collections.Generic;
    using System;
    using app.scene.maingame.radar;

    public class MovingDistanceManager : app.util.Behaviour
    {
        // 移動距離を算出するのにGPS位置情報をとる回数
        // 5回位置情報をとり移動平均をとる
        private static readonly int START_COUNT = 5;
        // 位置情報を保持する最大
        private static readonly int MAX_COUNT = 15;
        // 使用する位置情報の制限(精度70以上の位置情報は使用しない)
        private static double ENABLE_ACCURACY_THRESHOLD1 = 70;
        // 経度の移動平均
        private double m_LongitudeAve;
        // 緯度の移動平均
        private double m_LatitudeAve;
        private Tuple<int, float, float> m_Average;

        // 位置情報のリスト(新しいものが右側)
        public List<LocationInfo> orgLocationList = new List<LocationInfo>();

        // 最終位置
        private GpsLocation m_LastLocation;

        /// <summary>
        /// GPS位置情報をもとに移動距離を算出
        /// </summary>
        public void Start()
        {
            // GPS位置情報取得時の移動計算
            DataInterface.locationInfo.Subscribe(location =>
            {
                // GPS位置情報の取得に失敗していたら移動計算を行わない
                if (location == null) return;

                // GPS位置情報の取得に成功していなければ移動計算を行わない
                if (location.status != LocationServiceStatus.Running) return;

                // GPS位置情報を取得が初回のときは移動距離を計測しない
                if (LocationManager.isLocationChanged == false) return;

                // Fixes with horizontalAccuracy of 70 or more are skipped entirely; m_LastLocation
                // is not updated for them either.
                if (location.horizontalAccuracy < ENABLE_ACCURACY_THRESHOLD1)
                {
                    // 位置情報のすべてが0の場合以下の処理は行わない
                    if (location.longitude == 0 && location.latitude == 0)
                    {
                        // すべて0は不正な位置情報
                        return;
                    }

                    if (m_LastLocation != null)
                    {
                        // 最終位置の取得を行った時刻から21秒以上、または0秒以下だったら
                        // リセットして、記録しない
                        TimeSpan ts = location.date - m_LastLocation.date;

                        // A gap of 21 s or more, or a zero or negative gap, only replaces
                        // m_LastLocation. The list and the anchor kept by GetMovingDistance stay
                        // as they are, so this fix is not measured.
                        if (ts.TotalSeconds >= 21 || ts.TotalSeconds <= 0)
                        {
                            m_LastLocation = location;
                            return;
                        }
                    }

                    // 最終位置の更新
                    m_LastLocation = location;

                    // 移動距離を算出
                    var distance = GetMovingDistance(location);

                    // The current value object is changed in place. SetValueAndForceNotify then
                    // pushes it so that subscribers fire even though the reference is the same.
                    // The cast truncates, so 12.9 adds 12.
                    TodaysActivityInfo todaysActivityInfo = DataInterface.todaysActivityInfo.Value;
                    todaysActivityInfo.movingDistance += (int)distance;
                    DataInterface.todaysActivityInfo.SetValueAndForceNotify (todaysActivityInfo);
                }

            }).AddTo(gameObject);
        }

        /// <summary>
        /// GPS位置情報から移動距離を算出
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public double GetMovingDistance(GpsLocation location)
        {
            // 経度の移動平均
            double lonAve = m_LongitudeAve;
            // 緯度の移動平均
            double latAve = m_LatitudeAve;

            // 現在の位置情報から経度を保持する
            m_LongitudeAve = location.longitude;
            // 現在の位置情報から緯度を保持する
            m_LatitudeAve = location.latitude;

            // リストに保持している数で場合分け
            if (orgLocationList.Count > 0)
            {
                // 直前の位置情報を取得した時刻と今回の時刻の差分('秒'単位に変換して取得)
                System.TimeSpan ts = location.date - orgLocationList[orgLocationList.Count - 1].location.date;
                
                // A gap under one second, including a negative one, restores the anchor and
                // returns 0 without storing the fix in the list.
                if (ts.TotalSeconds < 1)
                {
                    // 同じ時刻で計算はできない
                    m_LongitudeAve = lonAve;
                    m_LatitudeAve = latAve;
                    return 0;
                }
                // Leg distance runs from this fix to the newest stored fix, not to the anchor.
                double distance = MapCalculator.Distance(location.latitude , location.longitude , orgLocationList[orgLocationList.Count - 1].location.latitude , orgLocationList[orgLocationList.Count - 1].location.longitude);
                // 移動速度を求める(平均移動速度)
                double speed = 0;

                if( ts.TotalSeconds > 0 )
                {
                    // This converts a per-second rate to a per-hour rate and then divides by 1000.
                    // For example, 50 over 10 s gives 50 * 360 / 1000 = 18.
                    speed = distance * (3600 / ts.TotalSeconds) / 1000;
                }

                // リストがすでに最大数だったら一つ削除する
                if (orgLocationList.Count > MAX_COUNT) orgLocationList.RemoveAt(0);

                // 位置情報をリストに保持する
                var info = new LocationInfo(location, ts.TotalSeconds, speed, distance);
                // Removal happens only when Count exceeds MAX_COUNT, so after this Add the list
                // holds at most 16 entries, oldest first.
                orgLocationList.Add(info);


            }
            else
            {
                // 移動距離が取得できない情報を格納
                var info = new LocationInfo(location, 0, 0, 0);
                // The first entry carries zero time, speed and length, and these zeros count in
                // GetAverage while the entry is within the newest five.
                orgLocationList.Add(info);

                // This hands the raw fix to BreadCrumb.Load. The anchor set above is kept, so it
                // stays at this first fix until enough entries exist.
                BreadCrumb.Load(location.longitude, location.latitude, 2, Radar.instance.breadCrumbsRoot);

                // 取得数が足りないので返す
                return 0;
            }

            // リストの保持数が所定の値で無い場合
            if (orgLocationList.Count < START_COUNT)
            {
                // With fewer than START_COUNT entries, the anchor is rolled back, so it stays at
                // the earlier accepted point and no distance is counted.
                BreadCrumb.Load(location.longitude, location.latitude, 2, Radar.instance.breadCrumbsRoot);

                // 本来であれば平均を取るが値が足りないので今回の位置情報の取得を無効にして前回の位置情報を使用する
                m_LongitudeAve = lonAve;
                m_LatitudeAve = latAve;
                
                // 足りない
                return 0;
            }

            // リストの値から平均を取る
            Tuple<double, double, double, double> result = GetAverage();

            // 移動していない場合
            double regionDistance = 0;

            // Item1 is the average time gap and Item4 the average accuracy. For example, a gap of
            // 3 s and an accuracy of 25 take the second branch, giving 3*30 + 25*10 = 340. A gap
            // of 2 s and an accuracy of 10 give 2*20 + 10 = 50.
            if (result.Item4 < 20 && result.Item1 < 15)
            {
                regionDistance = result.Item1 * 20 + result.Item4;
            }
            else if (result.Item4 < 30 && result.Item1 < 15)
            {
                regionDistance = result.Item1 * 30 + result.Item4 * 10;
            }
            else if (result.Item4 < 40 && result.Item1 < 15)
            {
                regionDistance = result.Item1 * 40 + result.Item4 * 20;
            }
            else if (result.Item4 < 50 && result.Item1 < 15)
            {
                regionDistance = result.Item1 * 50 + result.Item4 * 30;
            }
            else if (result.Item4 < 60 && result.Item1 < 15)
            {
                regionDistance = result.Item1 * 60 + result.Item4 * 40;
            }
            else
            {
                // An average accuracy of 60 or more, or an average gap of 15 s or more, sets the
                // threshold to 1000.
                regionDistance = 1000;
            }

            // 平均移動距離を求める
            double distance2 = MapCalculator.Distance(location.latitude, location.longitude, latAve, lonAve);

            // Movement from the anchor shorter than the threshold counts as zero. The anchor is
            // rolled back, so small steps do not move it.
            if (distance2 < regionDistance)
            {
                m_LongitudeAve = lonAve;
                m_LatitudeAve = latAve;

                BreadCrumb.Load(location.longitude, location.latitude, 2, Radar.instance.breadCrumbsRoot);

                return 0;
            }
            
            // The anchor now equals the current fix, because it was set at entry and not rolled
            // back.
            BreadCrumb.Load(m_LongitudeAve, m_LatitudeAve, 2, Radar.instance.breadCrumbsRoot);

            return distance2;

        }

        /// <summary>
        /// 平均値を求める
        /// </summary>
        /// <returns></returns>
        private Tuple<double, double, double, double> GetAverage()
        {
            // 時間の平均を取る
            double time = 0;
            // 速度の平均を取る
            double speed = 0;
            // 距離の平均を取る
            double length = 0;
            // 精度の平均をとる
            double horizontalAccuracy = 0;

            // START_COUNTで指定した値からリストの個数まで平均を取る
            for (int i = orgLocationList.Count - START_COUNT; i < orgLocationList.Count; i++)
            {
                // The loop covers the newest START_COUNT entries. The caller only reaches here
                // with Count >= START_COUNT, so the start index is never negative.
                time += orgLocationList[i].time;
                speed += orgLocationList[i].speed;
                length += orgLocationList[i].length;
                horizontalAccuracy += orgLocationList[i].location.horizontalAccuracy;
            }

            time = time / START_COUNT;
            speed = speed / START_COUNT;
            length = length / START_COUNT;
            horizontalAccuracy = horizontalAccuracy / START_COUNT;

            // Tuple order is (time gap, speed, leg length, accuracy). GetMovingDistance reads
            // Item1 and Item4.
            return System.Tuple.Create(time, speed, length, horizontalAccuracy);
        }

        /// <summary>
        /// One stored fix. time is the gap in seconds to the previous stored fix, speed is derived
        /// from that gap, and length is the leg distance from that fix.
        /// </summary>
        public class LocationInfo
        {
            // 位置情報
            public GpsLocation location;
            // 取得にかかった時間
            public double time;
            // 移動時の平均速度(km/h)
            public double speed;
            // 移動距離
            public double length;

            public LocationInfo(GpsLocation _location, double _time, double _speed, double _length)
            {
                location = _location;
                time = _time;
                speed = _speed;
                length = _length;
            }
        }
    }
}
