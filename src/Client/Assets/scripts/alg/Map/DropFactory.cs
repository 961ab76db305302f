/*
 * Builds new drop points at random, non-overlapping map positions. newDropPoints first prunes
 * collected points from the saved search list, then subtracts the drops already placed from the
 * requested counts, and then lays out the rest. Positions are world pixel coordinates at the large
 * zoom level, within the drop search radius of a center, at least 64 dots apart. Depending on the
 * saved last-search state, candidates near the last search position are filtered out. Other
 * helpers count the saved drops around a position and test whether a drop lies in range. All of
 * these read shared state from DataInterface.search and LocalSaveManager.cache.search.
 */
using System;
using System.Collections.Generic;
using app.data;
using sharonjl.utils;
using UniRx;
using UnityEngine;
using app;
using app.scene.maingame.radar;

/// <summary>
/// ドロップリストを作るくん。
/// </summary>
public class DropFactory {

	public static DropPoints newDropPoints(double longitude, double latitude, Drops allDrops, bool 同位置サーチ許可) {
		// Must run before toNewDrops, so collected points are not subtracted from the counts.
		checkLocalSaveDropPoints();
		Drops onDropsList = toNewDrops(allDrops);
		return toDropPoints(longitude, latitude, onDropsList, 同位置サーチ許可);
	}

	private static void checkLocalSaveDropPoints() {
		List<DropPoint> removeTarget = new List<DropPoint>();

		// Creates an empty list when none is saved, so the loops below do not throw.
		if (DataInterface.search.dropPoints == null) {
			DataInterface.search.dropPoints = new DropPoints();
		}

		foreach (DropPoint i in DataInterface.search.dropPoints) {
			if (i == null) continue;
			// Collected separately because removing from a list while enumerating it throws
			// InvalidOperationException.
			if (i.isGet) removeTarget.Add(i);
		}

		foreach (DropPoint removeData in removeTarget) {
			DataInterface.search.dropPoints.Remove(removeData);
		}
	}


	/// <summary>
	/// ドロップリストから既に配置済みのドロップポイント分を差し引く。
	/// </summary>
	/// <param name="drops">ドロップリスト</param>
	/// <returns>差し引き後のドロップリスト</returns>
	private static Drops toNewDrops(Drops drops) {
		foreach (DropPoint dp in DataInterface.search.dropPoints) {
			// 配置済みのドロップを減算
			drops[dp.type]--;
			if (drops[dp.type] < 0) drops[dp.type] = 0;
		}
		return drops;
	}

	/// <summary>
	/// ドロップポイントリストを生成します。
	/// </summary>
	/// <param name="longitude">経度</param>
	/// <param name="latitude">緯度</param>
	/// <param name="drops">ドロップリスト</param>
	/// <returns>ドロップポイントリスト</returns>
	public static DropPoints toDropPoints(double longitude, double latitude, Drops drops, bool 同位置サーチ許可) {
		List<DropPoint> dropPointList = 配置ドロップリスト生成(longitude, latitude, drops, 同位置サーチ許可);
		DropPoints dropPoints = new DropPoints();
		dropPoints.AddRange(dropPointList);
		return dropPoints;
	} 

	public static List<DropPoint> 配置ドロップリスト生成(double longitude, double latitude, Drops drops, bool 同位置サーチ許可) {
		// 最終アクセス位置が デフォルトかどうかを確認
		bool isLastSearchDefaultValue = LocalSaveManager.cache.search.lastSearchLatitude == Define.defaultLocation.latitude && LocalSaveManager.cache.search.lastSearchLongitude == Define.defaultLocation.longitude;

		// 配置ドロップの候補リスト作成
		List<DropPoint> addingList = 配置ドロップ候補リスト生成(0d, 0d, drops);

		// 最終サーチ位置情報があるか
		if (DataInterface.search.lastSearchDateTime != null) {
			// サーチ位置情報あり
			return 前回サーチエリアの範囲内フィルタリング(longitude, latitude, addingList, 同位置サーチ許可);

		} else {
			// サーチ位置情報なし

			if (isLastSearchDefaultValue) {
				// そもそもデフォルトも入っていなかった。
				return addingList;
			} else {
				// デフォルト位置情報は入っている。
				return 前回サーチエリアの範囲内フィルタリング(longitude, latitude, addingList, 同位置サーチ許可);
			}
		}
	}

	/// <summary>
	/// 配置ドロップリストを生成するでー
	/// </summary>
	/// <param name="longitude">経度</param>
	/// <param name="latitude">緯度</param>
	/// <param name="drops">ドロップリスト</param>
	/// <returns>配置ドロップの候補リスト</returns>
	public static List<DropPoint> 配置ドロップ候補リスト生成(double longitude, double latitude, Drops drops) {
		DropPoints dropPoints = DataInterface.search.dropPoints;
		List<DropPoint> retList = new List<DropPoint>();
		List<Drop.Type> retDropList = new List<Drop.Type>();

		// 座標
		var mapPos = MapCalculator.GetWordmapInfo(longitude, latitude, RadarScale.ZOOM_LEVEL[RadarScale.Type.大]);
		int x = mapPos.Item1;
		int y = mapPos.Item2;

		// 距離
		float SEARCH_DIST_X = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, RadarScale.ZOOM_LEVEL[RadarScale.Type.大], Define.dropSearchRadius);

		// Each integer from 1 up to the enum's name count minus one is cast to Drop.Type, so value
		// 0 is never placed; each type repeats drops[type] times, e.g. 2 of type 1 and 1 of type 3
		// give [1, 1, 3].
		for (int type = 1; type < Enum.GetNames(typeof(Drop.Type)).Length; type++) {
			for (int i = 0; i < drops[(Drop.Type) type]; i++) {
				retDropList.Add((Drop.Type) type);
			}
		}

		// 配置オブジェクト
		DateTime finish = Framework.clientTime;

		int errorCnt = 0;
		for (int cnt = 0; cnt < retDropList.Count; cnt++) {

			// Gives up after 32 consecutive failed attempts, so the result can hold fewer drops
			// than requested.
			if(errorCnt >= 32) {
				Debug.Log("出現位置がありませんでした。諦めます…");
				break;
			}
			
			// ランダムな角度
			int angle = UnityEngine.Random.Range(0, 360);
			// ラジアンへ
			float rad = (float) ((angle / 180.0f) * Math.PI);
			// 距離はランダムで内分点を取る
			float height = UnityEngine.Random.Range(0, SEARCH_DIST_X);
			// 位置計算
			int posX = (int) (height * Mathf.Cos(rad));
			// y is negated, so angle 90 with height 100 gives offset (0, -100).
			int posY = (int) (-height * Mathf.Sin(rad));

			// ズレた座標
			int mapX = x + posX;
			int mapY = y + posY;

			// 重なったらやり直し
			if ((ドロップ重なりチェック(retList, new Vector3((float)mapX, (float)mapY, 0.0f)) == true) || (ドロップ重なりチェック(dropPoints, new Vector3((float)mapX, (float)mapY, 0.0f)) == true)) {
				// Retries the same drop type with a new random position.
				cnt--;
				errorCnt++;
				continue;
			}

			// ドロップポイント作成
			DropPoint dropPoint = new DropPoint();
			dropPoint.endTime = finish;
			dropPoint.type = retDropList[cnt];
			dropPoint.longitude = MapCalculator.XToLongitude(mapX, RadarScale.ZOOM_LEVEL[RadarScale.Type.大]);
			dropPoint.latitude = MapCalculator.YToLatitude(mapY, RadarScale.ZOOM_LEVEL[RadarScale.Type.大]);
			dropPoint.worldX = mapX;
			dropPoint.worldY = mapY;
			dropPoint.zoomLv = RadarScale.ZOOM_LEVEL[RadarScale.Type.大];
			retList.Add(dropPoint);

			// The counter resets on success, so the limit is on consecutive failures.
			errorCnt = 0;
		}
		return retList;
	}

	/// <summary>
	/// 地図サーチした次の場所が近すぎる場合、ドロップがかぶるので所在地が変わってないか確認する。
	/// </summary>
	/// <param name="longitude">経度</param>
	/// <param name="latitude">緯度</param>
	/// <param name="drops">ドロップリスト</param>
	/// <param name="同位置サーチ許可">前回サーチ位置と同位置ORデフォルト位置でのデータ生成許可</param>
	/// <returns>フィルタリング後の配置ドロップリスト</returns>
	private static List<DropPoint> 前回サーチエリアの範囲内フィルタリング(double longitude, double latitude, List<DropPoint> drops, bool 同位置サーチ許可) {
		List<DropPoint> retDrops = new List<DropPoint>();

		double lastSearchLongitude = DataInterface.search.lastSearchLongitude;
		double lastSearchLatitude = DataInterface.search.lastSearchLatitude;

		foreach (DropPoint target in drops) {
			

			// 前回サーチ位置からの距離が近すぎる。
			if (同位置サーチ許可 == false) {
				// 同位置だった場合配置を行わない
				if (サーチ範囲内判定(-(longitude - lastSearchLongitude), -(latitude - lastSearchLatitude), target)) continue;
			}

			retDrops.Add(target);
		}

		return retDrops;
	}


	/// <summary>
	/// ドロップの重なりをチェックする
	/// </summary>
	/// <param name="dropPoints">配置済みのドロップポイントリスト</param>
	/// <param name="pos">配置しようとしている座標</param>
	/// <returns>重なっているかどうか</returns>
	public static bool ドロップ重なりチェック(List<DropPoint> dropPoints, Vector3 pos) {
		foreach (DropPoint target in dropPoints) {
			Vector3 targetPos = new Vector3(target.worldX, target.worldY, 0);

			float len = Vector3.Distance(pos, targetPos);

			// Drops closer than 64 dots overlap; exactly 64 does not.
			if (len < 64.0f) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 現在地から、周囲持ち越しドロップリストを生成する。
	/// </summary>
	/// <param name="longitude">経度</param>
	/// <param name="latitude">緯度</param>
	/// <returns>持ち越しドロップ</returns>
	public static Drops 持ち越しドロップリスト取得(double longitude, double latitude) {
		Drops drops = new Drops();

		// 座標
		var mapPos = MapCalculator.GetWordmapInfo(longitude, latitude, RadarScale.ZOOM_LEVEL[RadarScale.Type.大]);
		int x = mapPos.Item1;
		int y = mapPos.Item2;
		Vector2 pos1 = new Vector2(x, y);
		
		// 距離
		float SEARCH_DIST_X = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, RadarScale.ZOOM_LEVEL[RadarScale.Type.大], Define.dropSearchRadius);
		
		DropPoints dropPoints = DataInterface.search.dropPoints;
		foreach (DropPoint i in dropPoints) {
			Vector2 pos2 = new Vector2(i.worldX, i.worldY);
			float distance =	Vector3.Distance(pos1, pos2);
			
			// Counts each saved point strictly inside the radius by type, e.g. two of one type
			// inside gives 2 for that type.
			if (distance < SEARCH_DIST_X) {
				drops[i.type]++;
			}
		}

		return drops;
	}

	/// <summary>
	/// GPSに対して検索範囲内かを判定しています。
	/// </summary>
	/// <param name="longitude">経度</param>
	/// <param name="latitude">緯度</param>
	/// <param name="対象ドロップ">対象ドロップ</param>
	/// <returns>範囲内かどうか</returns>
	public static bool サーチ範囲内判定(double longitude, double latitude, DropPoint 対象ドロップ) {
		// 座標
		var mapPos = MapCalculator.GetWordmapInfo(longitude, latitude, RadarScale.ZOOM_LEVEL[RadarScale.Type.大]);
		int x = mapPos.Item1;
		int y = mapPos.Item2;
		Vector2 pos1 = new Vector2(x, y);

		// 距離
		float SEARCH_DIST_X = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, RadarScale.ZOOM_LEVEL[RadarScale.Type.大], Define.dropSearchRadius);

		Vector2 pos2 = new Vector2(対象ドロップ.worldX, 対象ドロップ.worldY);
		float 距離 = Vector3.Distance(pos1, pos2);
		// A strict comparison, so a drop exactly on the radius counts as outside.
		return 距離 < SEARCH_DIST_X ? true : false;
	}
}
