using System;
using briteren.framework.util;

namespace app.data
{
	/// <summary>
	/// スタンプタイプごとの押したスタンプの数
	/// </summary>
	[System.Serializable]
	public class Treasures : BinaryDeserializableDictionary<Int32, Int32>
	{
	}
}
