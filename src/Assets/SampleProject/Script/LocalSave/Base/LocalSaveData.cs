using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using briteren.app;

namespace briteren.framework.localsave
{
	/// <summary>
	/// ローカルに保存するデータ.
	/// </summary>
	[Serializable]
	public class LocalSaveData
	{
	}
}
