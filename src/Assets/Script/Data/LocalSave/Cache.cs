/*
 * Persists device-local cached state through PlayerPrefsData: flags, option settings, mails,
 * search, local drops, last location, movement distance, banner version and the Bluetooth notice
 * state.
 */
using System;
using UnityEngine;
using briteren.framework.localsave;

namespace app.data.localsave
{
	[Serializable]
	public class Cache : PlayerPrefsData
	{
		public Flags	flags = new Flags();
		public OptionSettings	optionSettings = new OptionSettings();
		public Mails			mails = new Mails();
		public Search			search = new Search();
		public LocalDrops		localDrops = new LocalDrops();
		public GpsLocation lastLocation = Define.defaultLocation;
		// 最後に通信した緯度経度
		public double lastLongitude = 0;
		public double lastLatitude = 0;

		public int movingDistance = 0;
		// バナー画像のバージョンチェック用.
		public int banner = 0;
		// BT切りした際にお知らせ済みかどうか
		public bool bluetoothDialogAlreadyRead = false;

		public	static	Cache	load()
		{
			// If the load result is null, returns a fresh Cache with default values.
			return	PlayerPrefsData.load<Cache>() ?? new Cache();
		}
	}
}
