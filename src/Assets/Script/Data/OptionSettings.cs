using System;

namespace app.data
{
	/// <summary>
	/// オプション設定 (ローカルセーブのキャッシュに保存される)
	/// </summary>
	[Serializable]
	public class OptionSettings
	{
		public bool enableBgm = true;					// BGM
		public bool enableSe = true;					// 効果音
		public bool enableScrollbar = true;				// スクロールバー表示
		public bool enableDisplayGpsLocation = false;	// 位置情報(緯度経度)の表示
		public bool qrCameraMode = false;				// QR読み込みカメラの高画質モード
	}
}
