/*
 * Wraps a Dictionary and a SortedDictionary in classes marked Serializable. Each has a key indexer
 * that returns default(TValue) for a missing key instead of throwing, and exposes the inner
 * enumerator; the unsorted one also exposes Keys and Values.
 */
using System.Collections.Generic;

namespace briteren.framework.util{

	//シリアライズ可能なディクショナリ
	//UNITYで作成したバイナリでサーバーと通信して送られてきたディクショナリを利用するために必要なクラス
	//UNITYはMONOの2.6系のバージョンいしかサポートしていないのでIDictionaryを使おうとするとC#3.0以降の文法となりサポートされず利用できない

	[System.Serializable]
	public class BinaryDeserializableDictionary< TKey , TValue >{
		Dictionary< TKey , TValue > _ = new Dictionary<TKey, TValue>();

		public TValue this[ TKey key ]{
			get{
				// A missing key yields default(TValue), such as null or 0, so a missing key and a
				// stored default value look the same.
				if (this._.ContainsKey (key)) {
					return this._ [key];
				}
				return default(TValue);
			}
			set{
				// The setter adds a new key or overwrites an existing one, so it never throws on a
				// duplicate.
				this._ [key] = value;
			}
		}

		/// <summary>
		/// This public GetEnumerator lets foreach iterate KeyValuePair entries directly over the
		/// wrapper.
		/// </summary>
		public Dictionary< TKey , TValue >.Enumerator GetEnumerator(){
			return this._.GetEnumerator ();
		}

		public Dictionary< TKey , TValue >.KeyCollection Keys{
			get{
				return this._.Keys;
			}
		}

		public Dictionary< TKey , TValue >.ValueCollection Values{
			get{
				return this._.Values;
			}
		}
	}


	[System.Serializable]
	public class BinaryDeserializableSortedDictionary< TKey , TValue >{
		SortedDictionary< TKey , TValue > _ = new SortedDictionary<TKey, TValue>();

		public TValue this[ TKey key ]{
			get{
				if (this._.ContainsKey (key)) {
					return this._ [key];
				}
				return default(TValue);
			}
			set{
				this._ [key] = value;
			}
		}

		public SortedDictionary< TKey , TValue >.Enumerator GetEnumerator(){
			return this._.GetEnumerator ();
		}

	}

}
