using System;

namespace app.data
{
	/// <summary>
	/// ドロップ
	/// </summary>
	public class Drop
	{
		/// <summary>
		/// ドロップの種類 (サーバとのやりとりでは 赤,青,緑,黄,紫,虹 の順に並ぶ、Noneは無し)
		/// </summary>
		public enum Type
		{
			None = 0,
			Red,
			Blue,
			Green,
			Yellow,
			Purple,
			Rainbow,
		}
	}
}
