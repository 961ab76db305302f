using System;
using System.Collections.Generic;

namespace app.data
{
	// 地図上に配置したドロップのリスト(Search に保存する)
	[System.Serializable]
	public class DropPoints : List<DropPoint>
	{
	}
}
