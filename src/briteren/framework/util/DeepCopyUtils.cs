///インスタンスが持つ全てのメンバーデータを葉の構成とし, ディープコピーを仰ぐ
///履歴、バックアップ、Undo と言った機能を作る際に役に立つ。
///利用時 ATTENTION：利用するクラスにはSerializableAttributeが必要
///利用時 ATTENTION：知っている限りにおいてこのメソッドを使っても
///クラス初期化時にシリアライズ不可能なメンバーが初期化されている場合（シングルトンLoggerクラスを保持しているクラスとかです。）その当該メンバーの型がシリアライズ不可能がためにSerializationExceptionが送出されます
///例えば Class A にメンバーとしてシングルトンLoggerを保持していたら、複製時にSerializationExceptionが投げられます。
///それらに対して全く同じ機能が自分で使いたいという場合は
///自身で再作成の仕組みを作ります。

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace briteren.framework.util{
	internal static class DeepCopyUtils
	{
		/// <summary>
		/// Every object reachable from target must be serializable, or Serialize throws; the copy
		/// comes back untyped and needs a cast.
		/// </summary>
		public static object DeepCopy(this object target)
		{
			object result;
			var bf = new BinaryFormatter();
			var ms = new MemoryStream();
			try
			{
				//Serialize
				bf.Serialize(ms, target);
				// Rewind so Deserialize reads from the start; left at the end, it would find no
				// data.
				ms.Position = 0;
				//Deserialize
				result = bf.Deserialize(ms);
			}
			finally
			{
				ms.Close();
			}
			return result;
		}
	}

}
