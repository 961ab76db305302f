/*
 * Static pass-throughs to the LocationManager singleton. Each one checks or opens the location
 * settings, or reports whether mock locations are enabled.
 */
using UnityEngine;

public class LocationServiceUtil {
	public static bool ChkLocationSetting(){
		return app.native.LocationManager.instance.ChkLocationSetting();
	}

	public static void LocationServiceSetting(){
		app.native.LocationManager.instance.LocationServiceSetting ();
	}
	public static bool isMockLocationEnable() {
		return app.native.LocationManager.instance.isMockLocationEnable ();
	}
	public static void IntentDevelopmentService(){
		app.native.LocationManager.instance.IntentDevelopmentService ();
	}
}
