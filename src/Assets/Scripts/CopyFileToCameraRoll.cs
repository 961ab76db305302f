using UnityEngine;
using System.IO;

/// <summary>
/// 画像を写真フォルダに保存する
/// 結果は NativeBridge の isBusy / getResult で見る (0以上: 成功, 負: 失敗)
/// </summary>
public static class CopyFileToCameraRoll {
	public static void Copy( Texture2D texture, string fileName ) {
		NativeBridge.setBusy(true);
		try {
			string dir = NativeBridge.GetPictureDir();
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(Path.Combine(dir, fileName), texture.EncodeToPNG());
			NativeBridge.updateMediaMounted(dir);
			NativeBridge.setResult(0);
		} catch( System.Exception e ) {
			Debug.LogError("写真フォルダへの保存失敗: " + e.Message);
			NativeBridge.setResult(-1);
		}
		NativeBridge.setBusy(false);
	}
}
