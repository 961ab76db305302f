namespace app.data.radar.monster
{
	// サーチでレーダー上に出現したモンスター一体分(Search に保存する)
	[System.Serializable]
	public class Target
	{
		public int mid;					// モンスターID
		public double longitude;		// 出現位置の経度
		public double latitude;			// 出現位置の緯度
		public bool isGet = false;		// 取得済みか
	}
}
