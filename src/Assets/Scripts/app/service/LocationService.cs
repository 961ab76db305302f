/*
 * Drives the device location source: a scene component starts a coroutine that waits for location
 * to be enabled, starts high-accuracy updates, then waits for a fresh fix, and reports through a
 * static flag whether that search is under way. The NativeGps instance and the search flag are
 * static and shared, while Awake stores the last woken instance as the singleton. Pausing the app
 * stops the coroutine and the source; resuming restarts the whole search from the beginning.
 */
using System.Collections;
using UnityEngine;
using app.data;
using app.system;

namespace app.service
{
	public class LocationService : MonoBehaviour
	{
        // Singleton
        static LocationService _instance = null;
        public static LocationService instance
        {
            get
            {
                return _instance;
            }
        }

        static Gps _gps = new NativeGps();
        public static GpsLocation getLastLocation()
        {
            var data = _gps.getLastData();
            // Returns null until the source has produced a first reading; any reading it does
            // return is reported with Running status.
            if (data == null)
            {
                return null;
            }

            return new GpsLocation(data, LocationServiceStatus.Running);
        }

        static bool search = false;
        /// <summary>
        /// 位置情報取得中かどうか
        /// </summary>
        /// <returns>取得中ならtrue</returns>
        public static bool isSearchingGps
        {
            get { return search; }
        }

        private void Awake()
        {
            _instance = this;
        }

        // Use this for initialization
        IEnumerator Start()
        {
            startService();
            yield return null;
        }


        /// <summary>
        /// サービス開始
        /// </summary>
        public void startService()
        {
            resume();
        }


        /// <summary>
        /// サービス停止
        /// </summary>
        public void stopService()
        {
            suspend();
        }

        public void resume()
        {
            // Stopping first keeps at most one search coroutine running, however often resume is
            // called.
            StopAllCoroutines();
            StartCoroutine(_searchGps());
        }

        public void suspend()
        {
            StopAllCoroutines();
            search = false;
            _gps.stop();
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                suspend();
            }
            else
            {
                resume();
            }
        }

        IEnumerator _searchGps()
        {
            Debug.Log("現在位置再計測リクエスト");
            search = true;

            // Both waits poll once per frame with no timeout, so the search flag stays true until
            // location is enabled and running; with NativeGps the second wait passes at once.
            while (!_gps.isEnable)
            {
                yield return null;
            }

            _gps.changeToHighEnergyMode();

            while (!_gps.isRunning)
            {
                yield return null;
            }

            yield return StartCoroutine(updateCheck());
            search = false;
        }

        /// <summary>
        /// GPS情報の更新待ち
        /// （タイムアウト有り）
        /// </summary>
        /// <returns>コルーチン</returns>
        public IEnumerator updateCheck()
        {
            Debug.Log("GPS情報更新待ち: 開始");

            var last = _gps.getLastData();
            while (last == null)
            {
                last = _gps.getLastData();
                yield return null;
            }

            float time = 0.0f;
            var validUpdate = false;

            // The deadline is picked at random between 3 and 4 seconds of accumulated frame time.
            var maxTime = UnityEngine.Random.Range(3f, 4f);
            while (true)
            {
                time += Time.deltaTime;

                var current = _gps.getLastData();

                if (current == null)
                {
                    yield return null;
                    continue;
                }

                // last is never reassigned, so any reading stamped later than the first one counts
                // as new; before the deadline an unchanged reading only waits, and after it the
                // checks below run anyway.
                if (last.timestamp >= current.timestamp && time < maxTime)
                {
                    yield return null;
                    continue;
                }

                // validUpdate latches: one reading with accuracy of 15 or less keeps it true for
                // the rest of the wait.
                if (current.horizontalAccuracy <= 15f)
                {
                    validUpdate = true;
                }

                // Example with maxTime 3.6: a new fix of accuracy 10 at 1.2 s sets validUpdate but
                // the loop goes on and ends on the first frame at or after 3 s; if no reading is
                // ever that accurate, it ends at 3.6 s.
                if (3f <= time && validUpdate)
                {
                    break;
                }

                if (maxTime <= time)
                {
                    break;
                }

                yield return null;
            }
            Debug.Log("GPS情報更新待ち: 終了");
        }
    }
}
