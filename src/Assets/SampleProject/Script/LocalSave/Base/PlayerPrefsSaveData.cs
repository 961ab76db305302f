/*
 * Saves and loads data objects as strings in Unity PlayerPrefs. Saving runs the object through
 * BinaryFormatter serialization, then the encrypt stream extension with the configured password,
 * then Base64. Loading undoes those steps in reverse order. Failures in either direction are
 * caught and become null, so save reports false and load falls back to a freshly constructed T.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using briteren.app;

public static class SaveAndLoadUtilsExtentions
{
    public static string toBase64( this MemoryStream self )
    {
        // ToArray copies the whole buffer regardless of Position, so the stream returned by
        // serialize does not need to be rewound first.
        return Convert.ToBase64String( self.ToArray() );
    }
    public static MemoryStream fromBase64( this string self )
    {
        return new MemoryStream( Convert.FromBase64String( self ) );
    }

    /// <summary>
    /// シリアル化.
    /// </summary>
    public static MemoryStream serialize< T >( this T instance )
    {
        MemoryStream stream = new MemoryStream();

        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize( stream, instance );

        return stream;
    }

    /// <summary>
    /// デシリアル化.
    /// </summary>
    public static T deserialize< T >( this MemoryStream self ) where T : briteren.framework.localsave.PlayerPrefsData, new()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        return (T)formatter.Deserialize( self );
    }
}

namespace briteren.framework.localsave
{
	/// <summary>
	/// PlayerPrefsに保存するデータ.
	/// </summary>
	/// <description>
	/// PlayerPrefsData をクラスのメンバーに持たせると、
	/// サブクラスを除く、保存対象の型に制限が掛かる。
	/// </description>
	[Serializable]
	public class PlayerPrefsData : LocalSaveData
    {
		/// <summary>
		/// キー値
		/// </summary>
		protected virtual String Key
		{
			// The runtime type name, without its namespace, is the PlayerPrefs key, so each
			// subclass saves under its own name, and two classes with the same simple name share
			// one entry.
			get{ return GetType().Name; }
		} 

		/// <summary>
		/// キー.
		/// </summary>
		protected static String KeyOf< T >() where T : PlayerPrefsData
		{
			// load reads with this static type name while save writes with Key, so the two meet
			// only while Key keeps returning the type name.
			return typeof( T ).Name;
		}

		public bool isModify
		{
			get
			{
				// Data never saved counts as modified. Otherwise the stored string is compared
				// with a fresh serialization, so a failed toString, which gives null, also counts
				// as modified.
				if( PlayerPrefs.HasKey( this.Key ) == false )
				{
					return true;
				}

				// 保存文字列と同じだったら変更していない
				if( PlayerPrefs.GetString( this.Key ) == this.toString() )
				{
					return false;
				}
				
				return true;
			}
		}

		/// <summary>
		/// 読み込み.
		/// </summary>
		public static T load< T >() where T : PlayerPrefsData, new()
		{
			if( !PlayerPrefs.HasKey( PlayerPrefsData.KeyOf< T >() ) )
			{
				Debug.Log( "PlayerPrefsにデータがありません: " + PlayerPrefsData.KeyOf< T >() );
				return new T();
			}

			var value = PlayerPrefs.GetString( PlayerPrefsData.KeyOf< T >() );
			var result = PlayerPrefsData.fromString< T >( value );

			Debug.Log(Framework.clientTime.ToString() + " 読み込み成功: " + PlayerPrefsData.KeyOf< T >() );
			// A stored string that cannot be restored falls back to a new default instance rather
			// than returning null to the caller.
			return ( result != null )? result : new T();
		}

		/// <summary>
		/// Save this object instance to PlayerPrefs.
		/// </summary>
		/// <remarks>
		/// Remember to call PlayerPrefs.Save() after this, in order for saving data between app sessions.
		/// </remarks>
		/// <seealso cref="http://unity3d.com/support/documentation/ScriptReference/PlayerPrefs.Save.html"/>
		public bool save()
		{
			try
			{
				var value = toString();
				if( value == null ) return false;
				PlayerPrefs.SetString( this.Key, value );

				Debug.Log( Framework.clientTime.ToString() + " 保存成功: " + GetType().Name );
				return true;
			}
			catch
			{
				Debug.LogError( Framework.clientTime.ToString() + "保存失敗: " + GetType().Name );
				return false;
			}
		}

		public string toString()
		{
			try
			{
				return this.serialize().encrypt( global::app.Define.LocalSave.Password ).toBase64();
			}
			catch
			{
				Debug.Log( "文字列化できませんでした: " + GetType().Name );
				return null;
			}
		}

		public static T deserialize< T >( MemoryStream stream ) where T : PlayerPrefsData, new()
        {
            var formatter = new BinaryFormatter();
			return (T)formatter.Deserialize( stream );
		}

		public static T fromString< T >( string value ) where T : PlayerPrefsData, new()
        {
			try
			{
				return value.fromBase64().decrypt( global::app.Define.LocalSave.Password ).deserialize< T >();
			}
			catch
			{
				Debug.Log( "文字列から復元できませんでした: " + typeof( T ).Name );
				return null;
			}
        }
	}
}
