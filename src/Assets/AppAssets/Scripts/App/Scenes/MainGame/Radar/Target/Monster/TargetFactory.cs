/*
 * Builds the monster list for the radar after a search. It first carries over every target in
 * DataInterface.monsterTargets that is not null and not yet collected. It then places each new
 * monster ID at a random point inside the centre circle around the search location. New placement
 * is skipped when the search falls within the centre-circle radius of the previous search, unless
 * the caller allows same-position searches. Result.create tells the caller whether anything new
 * was added.
 */
using System.Collections.Generic;
using UnityEngine;
using app.data;
using app.data.radar.monster;

namespace app.scene.maingame.radar.target.monster
{
    /// <summary>
    /// サーチで出現したモンスターをレーダー上に配置する
    /// </summary>
    public class TargetFactory
    {
        /// <summary>
        /// Returned by create: the full list to show on the radar, plus a flag that is true only
        /// when at least one monster was newly placed in this call.
        /// </summary>
        public class Result
        {
            // レーダー上のモンスター(前回までに配置したものを含む)
            public List<Target> monsterTargets = new List<Target>();
            // 新しくモンスターを配置したか
            public bool create = false;
        }

        /// <summary>
        /// 出現モンスターIDのリストからターゲットを作る
        /// </summary>
        /// <param name="apmon">出現モンスターID</param>
        /// <param name="location">サーチ位置</param>
        /// <param name="同位置サーチ許可">前回サーチ位置と同位置でのデータ生成許可</param>
        public Result create(List<int> apmon, app.system.location.Location location, bool 同位置サーチ許可)
        {
            var result = new Result();

            // 取得済みのものを除いて、配置済みのモンスターを引き継ぐ
            foreach (var target in DataInterface.monsterTargets)
            {
                // Null entries and collected (isGet) targets are dropped, so they never reach the
                // result.
                if (target != null && !target.isGet)
                {
                    result.monsterTargets.Add(target);
                }
            }

            // 前回のサーチ位置と同じ場所では新しく配置しない
            if (!同位置サーチ許可 && 前回サーチ位置と同位置か(location))
            {
                // On this early return create stays false and the list holds only the carried-over
                // targets.
                return result;
            }

            // The Exists check also sees targets added earlier in this loop, so each ID appears
            // once. Example: apmon [5, 5, 7] with 7 already carried over adds one new target, for
            // 5.
            foreach (var mid in apmon)
            {
                // 同じモンスターは重ねて配置しない
                if (result.monsterTargets.Exists(target => target.mid == mid))
                {
                    continue;
                }

                result.monsterTargets.Add(配置(mid, location));
                // Stays false when apmon is empty or every ID was already on the radar.
                result.create = true;
            }

            return result;
        }

        private bool 前回サーチ位置と同位置か(app.system.location.Location location)
        {
            // Uses the same CENTER_CIRCLE_RADIUS as 配置, so "same position" means the new search
            // lies inside the previous centre circle; a distance exactly equal to the radius
            // counts as the same position.
            return Radar.instance.サーチ位置からの距離(location.longitude, location.latitude) <= RadarScale.CENTER_CIRCLE_RADIUS;
        }

        /// <summary>
        /// サーチ位置のまわり(レーダーの中央の円の中)のランダムな位置に置く
        /// </summary>
        private Target 配置(int mid, app.system.location.Location location)
        {
            // ランダムな角度
            float rad = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            // 距離はランダムで内分点を取る(km)
            float km = Random.Range(0f, RadarScale.CENTER_CIRCLE_RADIUS);

            var target = new Target();
            target.mid = mid;
            // The random distance is split into an east part (cos) and a north part (sin), and
            // each is converted to a degree offset; the longitude conversion is also given the
            // latitude. Example: rad = 0 puts the whole distance east and leaves the latitude
            // unchanged.
            target.longitude = location.longitude + MapCalculator.GetLongitudeDegree(location.latitude, km * Mathf.Cos(rad));
            target.latitude = location.latitude + MapCalculator.GetLatitudeDegree(km * Mathf.Sin(rad));
            return target;
        }
    }
}
