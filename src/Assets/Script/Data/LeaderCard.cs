/*
 * Holds a leader card's master id, level, equipment and crossing list, with typed accessors over
 * the untyped equipment list.
 */
using System;
using System.Collections.Generic;
using briteren.framework.localsave;

namespace app.data
{
	[Serializable]
	public class LeaderCard
	{
		public int cid = 0;			//カードのマスタID
		public int lv = 0;			//Lv
		public EQ eq = null;		//装備中の装備
		public List<int> mc = null;	//かけあわせ
		
		/// <summary>
		/// Equipment values are read by position: 0 hp, 1 atk, 2 rec, 3 覚醒スキル値, 4 潜在覚醒スキル値.
		/// </summary>
		public class EQ : List<object>{
			public int plus_hp{ get { return ( int )this[0]; } }
			public int plus_atk{ get { return ( int )this[1]; } }
			public int plus_rec{ get { return ( int )this[2]; } }
			public int 覚醒スキル値 { get { return ( int )this[3]; } }
            /// <summary>
            /// Parsed from the element's text into a long, unlike the casts above, which need a
            /// boxed int.
            /// </summary>
            public long 潜在覚醒スキル値 { get { return Int64.Parse(this[4].ToString()); } }
		}
	}
}
