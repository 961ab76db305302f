using System;

namespace app.data
{
	// サーチで地図上に配置したドロップ一つ分(端末に保存する)
	[System.Serializable]
	public class DropPoint
	{
		public Drop.Type type;			// ドロップの種類
		public bool isGet = false;		// 取得済みか
		public int worldX;				// ワールドマップ座標(zoomLvでの)
		public int worldY;
		public double longitude;		// 経度
		public double latitude;			// 緯度
		public DateTime endTime;		// 配置した時刻
		public int zoomLv;				// worldX, worldY のズームレベル
	}
}
