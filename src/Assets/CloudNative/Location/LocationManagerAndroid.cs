/*
 * Android location checks and settings actions, each forwarded to the matching NativeBridge call
 * with nothing added.
 */
using UnityEngine;

namespace app.native {
	public class LocationManagerAndroid : LocationManager {
		public override bool ChkLocationSetting ()
		{
			return NativeBridge.ChkLocationSetting ();
		}

		public override bool isMockLocationEnable ()
		{
			return NativeBridge.isMockLocationEnable ();
		}

		public override void LocationServiceSetting ()
		{
			NativeBridge.LocationServiceSetting ();
		}

		public override void IntentDevelopmentService ()
		{
			NativeBridge.IntentDevelopmentService ();
		}
	}
}
