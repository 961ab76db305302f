/*
 * Puts the location source behind Gps: callers poll isEnable and isRunning, start updates through
 * one of the two energy-mode methods, read fixes with getLastData and stop the source. UnityGps
 * forwards these calls to Unity's Input.location. NativeGps forwards them to NativeBridge, reports
 * running at all times and bases isEnable on the location setting and the fine-location
 * permission. Both return readings as Gps.Data.
 */
using UnityEngine;
using app.native;

namespace app.system
{
    public abstract class Gps
    {
        public abstract bool isEnable { get; }
        public abstract bool isRunning { get; }

        public abstract void stop();
        public abstract void changeToHighEnergyMode();
        public abstract void changeToLowEnergyMode();

        /// <summary>
        /// 最後の取得したロケーションデータ
        /// </summary>
        public abstract Data getLastData();

        public class Data
		{
			public string mode = null;             //モード

            public double latitude;         // 緯度
            public double longitude;        // 経度
            public float altitude;          // 高度
            public long timestamp;          // タイムスタンプ
            public float horizontalAccuracy;        // 水平測位誤差 ※scope=0
            public float verticalAccuracy;          // 鉛直測位誤差 ※scope=0
            public int m_SatUsed;       // 衛星補足数
            public int m_SatTotal;      // 捕捉している衛星総数

            public Data() { }
            /// <summary>
            /// Copies a Unity LocationInfo; mode becomes an empty string and the satellite counts
            /// stay 0, as LocationInfo carries none.
            /// </summary>
            public Data(LocationInfo _data)
			{
				mode = string.Empty;
				altitude = _data.altitude;
				horizontalAccuracy = _data.horizontalAccuracy;
				latitude = _data.latitude;
				longitude = _data.longitude;
				// The cast drops the fractional seconds, so a reading stamped 12.7 becomes 12 and
				// compares equal to one stamped 12.9.
				this.timestamp = (long)_data.timestamp;
				verticalAccuracy = _data.verticalAccuracy;
			}
		}
	}

    public class UnityGps : Gps
	{
        public override bool isEnable
        {
            get
            {
                return Input.location.isEnabledByUser;
            }
        }

        public override bool isRunning
        {
            get
            {
                return Input.location.status == LocationServiceStatus.Running;
            }
        }

        public bool isStop
        {
            get
            {
                return Input.location.status == LocationServiceStatus.Stopped;
            }
        }

        public bool isError
        {
            get
            {
                return Input.location.status == LocationServiceStatus.Failed;
            }
        }

        public override void stop()
        {
            Input.location.Stop();
        }

        public override void changeToHighEnergyMode()
        {
            // Zero accuracy and zero update distance ask Unity for the finest fixes and an update
            // on any movement; the low-energy mode below asks for 10 m and 10 m.
            Input.location.Start(desiredAccuracyInMeters: 0, updateDistanceInMeters: 0);
        }

        public override void changeToLowEnergyMode()
        {
            Input.location.Start(desiredAccuracyInMeters: 10, updateDistanceInMeters: 10);
        }

        public override Data getLastData()
        {
            // A new Data is built from Input.location.lastData on every call, so this never
            // returns null, even before any fix arrives.
            return new Data(Input.location.lastData);
        }
    }

    public class NativeGps : Gps
	{
        public override bool isEnable
        {
            get
            {
                // Both the location setting check and the Android ACCESS_FINE_LOCATION permission
                // must pass; if either fails, location is reported as disabled.
                if (NativeBridge.ChkLocationSetting() && NativeBridge.isSelfPermission("android.permission.ACCESS_FINE_LOCATION"))
                {
                    return true;
                }
                return false;
            }
        }

        public override bool isRunning
        {
            get
            {
                // Reports running unconditionally, so a caller waiting on isRunning goes on as
                // soon as it asks.
                return true;
            }
        }

        public override void stop()
        {
            NativeBridge.LocationStop();
        }

        public override void changeToHighEnergyMode()
        {
            NativeBridge.LocationStart(0, 0);
        }

        public override void changeToLowEnergyMode()
        {
            NativeBridge.LocationStart(0, 0);
        }

        public override Data getLastData()
        {
            return NativeBridge.GetGpsLastData();
        }
    }
}
