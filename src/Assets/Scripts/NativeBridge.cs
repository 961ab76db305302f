/*
 * Forwards requests from Unity C# to Java methods on the current Android activity: URL scheme, the
 * no-sleep option, picture and download folders, runtime permissions, location settings and
 * mock-location checks, running and installed app lists, status bar height, location updates, Play
 * Services dialogs and restart. The activity object is looked up once through the UnityPlayer
 * class and cached in static fields, so every call shares that one instance. Permission calls
 * return a fixed answer without touching Java below SDK 23. A result code and a busy flag are also
 * kept statically; only their setters change them.
 */
using UnityEngine;
using System.Globalization;

namespace app.native {
public class NativeBridge {

	/// <summary>
	/// Written only by setResult and read back by getResult.
	/// </summary>
	private static int _result;
	private static bool _flag;
	
	/// <summary>
	/// Cached so the Java class lookup happens once; the cache is never cleared.
	/// </summary>
	private static AndroidJavaClass m_class;
	private static AndroidJavaObject m_plugin;
	
	static AndroidJavaClass nativeClass
	{
		get
		{
			if( m_class == null )
			{
				m_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			}
			return m_class;
		}
	}
	
	/// <summary>
	/// Reads UnityPlayer.currentActivity on first access and keeps it, so every later call goes to
	/// that same activity object.
	/// </summary>
	static AndroidJavaObject javaObject
	{
		get
		{
			if( m_plugin == null )
			{
				m_plugin = nativeClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
			return m_plugin;
		}
	}
	
	/// <summary>
	/// URLスキーム取得
	/// </summary>
	/// <returns>The UR L scheme.</returns>
	public static string GetURLScheme() {
		string url = javaObject.Call<string>("GetURLScheme");
		// Clears the stored scheme right after reading it, so this call consumes the value it
		// returns.
		ClearUrlScheme();
		
		return url;
	}
	
	/// <summary>
	/// URLスキーム破棄
	/// </summary>
	public static void ClearUrlScheme() {
		javaObject.Call("ClearURLScheme");
	}

	/// <summary>
	/// スリープしないオプションのチェック
	/// </summary>
	/// <returns>The status bar standby.</returns>
	public static bool GetStatusBarStandby() {
		return javaObject.Call<bool>("GetStatusBarStandby");
	}

	/// <summary>
	/// スリープしない設定
	/// </summary>
	public static void SetStatusBarStandby( bool flag ) {
		javaObject.Call("SetStatusBarStandby", flag);
	}

	/// <summary>
	/// 写真フォルダパスを返す
	/// </summary>
	/// <returns>写真フォルダのパス.</returns>
	public static string GetPictureDir() {
		return javaObject.Call<string>("getPictureDir");
	}

	/// <summary>
	/// ダウンロードフォルダパスを返す
	/// </summary>
	/// <returns>ダウンロードフォルダのパス.</returns>
	public static string GetDownloadDir() {
		return javaObject.Call<string>("getDownloadDir");
	}

	public static bool ChkLocationSetting() {
		bool result = false;
		
		result = javaObject.Call<bool>("ChkLocationSetting");
		return result;
	}

	//--------------
	// パーミッション制御
	//--------------
	public static bool isSelfPermission( string str ) {
		bool isOk = true;
		
		// Runtime permissions arrived with API 23; older versions grant them at install, so the
		// check reports granted without asking Java.
		if( app.data.DataInterface.androidSdkVersion < 23 ) {
			isOk = true;
			return isOk;
		}
		
		isOk = javaObject.Call<bool>("isSelfPermission", str);
		
		return isOk;
	}

	public static void requestPermissions( string str, int reqNum ) {
		if( app.data.DataInterface.androidSdkVersion < 23 ) {
			return;
		}
		javaObject.Call("requestPermissions", str, reqNum );
	}
	
	/// <summary>
	/// Below API 23 there is no runtime permission dialog, so this reports false rather than asking
	/// Java.
	/// </summary>
	public static bool isPermissionWindowEnable( string str ) {
		if( app.data.DataInterface.androidSdkVersion < 23 ) {
			return false;
		}
		return javaObject.Call<bool>("isPermissionWindowEnable", str);
	}

	//--------------
	// パーミッション要求の結果を受け取るオブジェクトとメソッド
	//--------------
	public static void SetPermissionReqResultCallback( string objectName, string methodName ) {
		// Registers by name the object and method that are to receive permission request results.
		javaObject.Call("SetPermissionReqResultCallback", objectName, methodName);
	}

	/// <summary>
	/// Overload with no permission argument; it shares the false default below API 23.
	/// </summary>
	public static bool isPermissionWindowEnable() {
		bool isOk = false;
		
		if( app.data.DataInterface.androidSdkVersion < 23 ) {
			return false;
		}
		
		isOk = javaObject.Call<bool>("isPermissionWindowEnable");
		return isOk;
	}

	public static bool GetPermissionResult() {
		bool isOk = false;
		// Unlike isPermissionWindowEnable, the pre-23 default here is true, matching
		// isSelfPermission, because permissions are already held.
		if( app.data.DataInterface.androidSdkVersion < 23 ) {
			return true;
		}

		isOk = javaObject.Call<bool>("GetPermissionResult");
		return isOk;
	}

	/*
	*
	* 位置情報偽装チェック
	*
	*/
	public static bool isMockLocationEnable() {
		bool isOk = false;

		isOk = javaObject.Call<bool>("IsMockLocationAllowed");
		return isOk;
	}

	/*
	*
	* Activeアプリチェック
	*
	*/
	//--------------
	// 使用中のアプリ取得
	//--------------
	public static string GetActivityAppList() {
		string appList = "";

		appList = javaObject.Call<string>("GetActivityAppList");
		
		return appList;
	}

	//--------------
	// インストール一覧取得
	//--------------
	public static string GetInstallAppList() {
		string appList = "";

		appList = javaObject.Call<string>("GetInstallAppList");
		
		return appList;
	}

	//--------------
	// 使用中アプリチェック
	//--------------
	public static bool ChkActivityApp( string refuseAppList ) {
		bool isOk = false;

		isOk = javaObject.Call<bool>("ChkActivityApp", refuseAppList);
		return isOk;
	}

	//--------------
	// インストールアプリチェック
	//--------------
	public static bool ChkInstallApp( string refuseAppList ) {
		bool isOk = false;

		isOk = javaObject.Call<bool>("ChkInstallApp", refuseAppList);
		return isOk;
	}

	/*
	 *
	 * 位置情報設定画面起動
	 *
	 */
	public static void LocationServiceSetting() {
		javaObject.Call("LocationServiceSetting");
	}
	//--------------
	// オプション設定を起動させる
	//--------------
	public static void IntentDevelopmentService() {
		javaObject.Call("IntentDevelopmentService");
	}
	
	//--------------
	// ステータスバーの高さ取得
	//--------------
	public static float GetStatusBarHeight() {
		// Scales the native pixel height to the ScreenSize.screenSize.y coordinate space and
		// truncates it; e.g. 72 px on a 1920 px screen with screenSize.y 1280 gives 72/1920*1280 =
		// 48. Both operands are float, so the division is not integer division.
		return (int)( ( GetStatusBarHeightOrg() / GetScreenHeight() ) * ScreenSize.screenSize.y );
		
	}
	
	//--------------
	// ステータスバーの高さ取得
	//--------------
	public static float GetStatusBarHeightOrg() {
		// The int from Java widens to float so GetStatusBarHeight divides in floating point.
		return javaObject.Call<int>("GetStatusBarHeight");
		
	}
	
	//--------------
	// 画面高さ取得
	//--------------
	public static float GetScreenHeight() {
		return Screen.height;
	}

	/// <summary>
	/// 結果を返す
	/// </summary>
	/// <returns>The result.</returns>
	public static int getResult() {
		return _result;
	}

	/// <summary>
	/// 結果をセット
	/// </summary>
	/// <param name="Flag">結果.</param>
	public static void setResult(int Flag) {
		_result = Flag;
	}
	
	/// <summary>
	/// 設定処理が終わったらfalse
	/// </summary>
	/// <param name="Flag">If set to <c>true</c> flag.</param>
	public static void setBusy( bool Flag ) {
		// Stored only; nothing in this class reads the flag except isBusy.
		_flag = Flag;
	}

	public static bool isBusy() {
		return _flag;
	}
	
	public static bool isSilentMode() {
		bool sw = false;
		
		sw = javaObject.Call<bool>("isSilentMode");
		
		return sw;
	}

	//--------------
	// メディア情報更新
	//--------------
	public static void updateMediaMounted( string dir ) {
		javaObject.Call("updateMediaMounted", dir);
	}
		
	//--------------
	// 現在地取得
	//--------------
	public static app.system.Gps.Data GetGpsLastData() {
		string retStr = javaObject.Call<string>("GetLocationData");
		
		// An empty or null reply means no location is available, so callers get null.
		if( retStr == string.Empty || retStr == null ) {
			return null;
		}
		
		// Fields are read by position: 0 mode, 1 latitude, 2 longitude, 3 altitude, 6 horizontal
		// accuracy, 9 timestamp; fields 4, 5, 7 and 8 are ignored. Fewer than ten fields throws
		// IndexOutOfRangeException, and a non-numeric field throws FormatException.
		string[] retList = retStr.Split(',');
		
		// A position of exactly 0,0 is treated as no fix and yields null. Invariant culture makes
		// '.' the decimal separator whatever the device locale.
		if( double.Parse(retList[1], CultureInfo.InvariantCulture)==0.0  && double.Parse(retList[2], CultureInfo.InvariantCulture) == 0.0) {
			return null;
		}
		
		app.system.Gps.Data result = new app.system.Gps.Data();
		result.mode = retList[0];
		result.latitude = double.Parse(retList[1], CultureInfo.InvariantCulture);
		result.longitude = double.Parse(retList[2], CultureInfo.InvariantCulture);
		result.altitude = float.Parse(retList[3], CultureInfo.InvariantCulture);
		result.horizontalAccuracy = float.Parse(retList[6], CultureInfo.InvariantCulture);
		// The reply carries no vertical accuracy, so it is always 0.
		result.verticalAccuracy = 0;
		
		// Field 9 is divided by 1000 and truncated toward zero by the cast; e.g. 1234567 becomes
		// 1234.
		double milliSec = double.Parse(retList[9], CultureInfo.InvariantCulture) / 1000.0;
		result.timestamp = (long)milliSec;
		
		return result;
	}
	
	//--------------
	// 位置取得の開始
	//--------------
	public static void LocationStart( int setInterval, int setFastestInterval ) {
		// Logs both intervals before passing them unchanged to Java.
		Debug.Log("位置情報取得開始:" + setInterval + "," + setFastestInterval);
		javaObject.Call("LocationStart", setInterval, setFastestInterval);
	}

	//--------------
	// 位置取得の停止
	//--------------
	public static void LocationStop()
	{
		Debug.Log("位置情報取得停止");
		javaObject.Call("LocationStop");
	}

	//--------------
	// Play Servicesの状態取得と更新リクエストの表示
	//--------------
	public static int getPlayServicesCondition()
	{
		// Returns the raw int code from Java without interpreting it.
		return javaObject.Call<int>("getPlayServicesCondition");
	}
	public static void playServicesUpdateReq(string title, string message, string buttonMessage)
	{
		Debug.Log(title + ":" + message + ":" + buttonMessage);
		// Only the update request logs its texts; the enable and error variants forward them
		// silently.
		javaObject.Call("playServicesUpdateReq", title, message, buttonMessage);
	}
	public static void playServicesEnableReq(string title, string message, string buttonMessage)
	{
		javaObject.Call("playServicesEnableReq", title, message, buttonMessage);
	}
	public static void playServicesErrorReq(string title, string message, string buttonMessage)
	{
		javaObject.Call("playServicesErrorReq", title, message, buttonMessage);
	}
	
	//--------------
	// アプリの再起動予約(ミリ秒後)
	//--------------
	public static void Restart( int delay ) {
		// The delay is passed to Java unchanged, in milliseconds per the heading above.
		javaObject.Call("Restart", delay);
	}

	//--------------
	// アプリ終了
	//--------------
	public static void AppFinish() {
		// Quits through Unity's Application.Quit rather than through the Java side.
		Application.Quit();
	}

	/// <summary>
	/// The body is empty, so calling this has no effect on Android.
	/// </summary>
	public static void RequestWhenInUseAuthorization() {
		// 愉快にスルー
	}
}
}
