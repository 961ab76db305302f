using UnityEngine;
using System;
using LitJson;
using briteren.framework;
using briteren.framework.util;

using app.math;
using app.web;
using app.data;
using app.flow;
using app.ui.parts;
using app.ui;

namespace app.data.drop.award
{
	/// <summary>
	/// ダンジョン
	/// </summary>
	[Serializable]
	public class Dungeons : BinaryDeserializableDictionary<int, Dungeon>
	{
	}
}
