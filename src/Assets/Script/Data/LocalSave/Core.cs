/*
 * Persists the user's identifying uuid and account through PlayerPrefsData, and falls back to a
 * new Core when loading returns null.
 */
using System;
using UnityEngine;
using briteren.framework.localsave;

namespace app.data.localsave
{
	[Serializable]
	public class Core : PlayerPrefsData
	{
		// ユーザーを一意に現す文字列
		public string uuid = null;

		// アカウント
		public Account	account = new Account();
		
		public	Core()
		{
			// Overrides the null initializer, so a new Core always has a non-null uuid.
			this.uuid = string.Empty;
			this.account = new Account();
		}

		public	static	Core	load()
		{
			return	PlayerPrefsData.load<Core>() ?? new Core();
		}
	}
}
