using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 文言テーブル
/// キー("歩きスマホに注意/文言" など)から表示する文言を返します。
/// テーブルは Assets/Resources/Messages.json (Assembly-CSharp に埋め込み, 名前 "Messages.json")
/// </summary>
public static class Messages
{
	public const string ResourceName = "Messages.json";

	private static Dictionary<string, string> _table;
	private static HashSet<string> _reported = new HashSet<string>();
	private static readonly object _lock = new object();

	public static string GetMessage(string key)
	{
		if (key == null)
		{
			return string.Empty;
		}

		lock (_lock)
		{
			string text;
			if (table.TryGetValue(key, out text))
			{
				return text;
			}

			// 未登録のキーはキーそのものを返す(ログは一度だけ)
			if (_reported.Add(key))
			{
				Debug.Log("Messages: 未登録のキー \"" + key + "\"");
			}
			return key;
		}
	}

	private static Dictionary<string, string> table
	{
		get
		{
			if (_table == null)
			{
				_table = load();
			}
			return _table;
		}
	}

	private static Dictionary<string, string> load()
	{
		var assembly = typeof(Messages).Assembly;
		using (var stream = assembly.GetManifestResourceStream(ResourceName))
		{
			if (stream == null)
			{
				Debug.LogError("Messages: 文言テーブル " + ResourceName + " が見つかりません");
				return new Dictionary<string, string>();
			}

			using (var reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
			{
				var json = reader.ReadToEnd();
				var table = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(json);
				return table ?? new Dictionary<string, string>();
			}
		}
	}
}

namespace data
{
	/// <summary>
	/// using Messages = data.Messages; で参照される文言テーブル (global::Messages と同じもの)
	/// </summary>
	public static class Messages
	{
		public static string GetMessage(string key)
		{
			return global::Messages.GetMessage(key);
		}
	}
}
