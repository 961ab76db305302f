/*
 * Holds app-wide boolean flags (terms consent, location consent, welcome, tutorial) in a fixed
 * array indexed by the Type enum. Named properties read and write single entries through the
 * indexer.
 */
using briteren.framework.localsave;


namespace app.data
{
	[System.Serializable]
	public class Flags
	{
		/// <summary>
		/// Sized by Max (1024), so enum values up to 1023 can be added without changing the array
		/// length.
		/// </summary>
		System.Boolean[]	_ = new System.Boolean[	(int)Flags.Type.Max ];

		public	enum	Type
		{
				アプリ利用規約同意,
				位置情報利用同意,
				ようこそ,
				チュートリアル,

				Max = 1024
		}
		
		public System.Boolean	this[ Type type ]
		{
			get { return _[ (int)type ]; }
			set { _[ (int)type ] = value; }
		}

		public bool アプリ利用規約同意フラグ { get { return this[ Flags.Type.アプリ利用規約同意] ; } set { this[ Flags.Type.アプリ利用規約同意] = value; }  }
		public bool 位置情報利用同意フラグ	{ get { return this[ Flags.Type.位置情報利用同意] ; } set { this[ Flags.Type.位置情報利用同意] = value; }  }
		public bool ようこそフラグ			{ get { return this[ Flags.Type.ようこそ] ; } set { this[ Flags.Type.ようこそ] = value; }  }
		public bool チュートリアルフラグ		{ get { return this[ Flags.Type.チュートリアル] ; } set { this[ Flags.Type.チュートリアル] = value; }  }
	};
}
