/*
 * Looks up display text by key in a JSON table embedded in the assembly. The table is loaded and
 * parsed on first use and kept for later calls. An unknown key is logged and returned as is, so a
 * missing entry appears on screen as its key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 文言テーブル
/// キー("歩きスマホに注意/文言" など)から表示する文言を返します。
/// テーブルは Assets/Resources/Messages.json (Assembly-CSharp に埋め込み, 名前 "Messages.json")
/// </summary>
public static class Messages
{
	private static Dictionary<string, string> _table;

	public static string GetMessage(string key)
	{
		if (_table == null)
		{
			// If the resource is missing, GetManifestResourceStream returns null and the
			// StreamReader constructor throws, so _table stays null and the next call tries again.
			using (var reader = new StreamReader(typeof(Messages).Assembly.GetManifestResourceStream("Messages.json")))
			{
				_table = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(reader.ReadToEnd());
			}
		}

		string text;
		if (_table.TryGetValue(key, out text))
		{
			return text;
		}

		// 未登録のキーはキーそのものを返す
		Debug.Log("Messages: 未登録のキー \"" + key + "\"");
		return key;
	}
}
