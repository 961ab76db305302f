/*
 * KVSComponent stores values of any type under string keys on a GameObject. Its execute overloads
 * run a callback only when the stored value has the requested type. KVS only declares the two
 * delegate types, which are split by class and struct constraints so that execute can overload on
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace briteren.framework.util{

	public class KVS {
		public delegate void EXECUTE_DELEGATE_C<T>( T value ) where T : class;
		public delegate void EXECUTE_DELEGATE_S<T>( T value ) where T : struct;
	}

	//GameObjectに値を持たせる
	public class KVSComponent : MonoBehaviour {
		Dictionary<string, object> _values = new Dictionary<string, object>();

		public void set( string key , object value ){
			_values [key] = value;
		}

		public object get( string key ){
			object value;
			// A key that was never set yields null instead of throwing, so execute then skips the
			// callback.
			_values.TryGetValue (key, out value);
			return value;
		}

		public void execute<T>( string key , KVS.EXECUTE_DELEGATE_C<T> execute_delegate ) where T : class {
			var value = get (key) as T;
			if (value != null) {
				execute_delegate (value);
			}
		}

		public void execute<T>( string key , KVS.EXECUTE_DELEGATE_S<T> execute_delegate ) where T : struct {
			var value = get (key);
			if (value is T) {
				execute_delegate ((T)value);
			}
		}
	}
}
