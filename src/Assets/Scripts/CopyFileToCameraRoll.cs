/*
 * Writes a texture as PNG into the native picture directory, creating the directory if needed, and
 * then asks the native side to index the file. The busy flag brackets the work, and the result is
 * 0 on success or -1 on any exception.
 */
using UnityEngine;
using System;
using System.IO;
using app.native;

/// <summary>
/// 画像を端末の写真フォルダに保存する。結果は NativeBridge の isBusy / getResult で受け取る (0以上:成功, 負:失敗)
/// </summary>
public static class CopyFileToCameraRoll {
	public static void Copy(Texture2D texture, string fileName) {
		NativeBridge.setBusy(true);
		try {
			var dir = NativeBridge.GetPictureDir();
			Directory.CreateDirectory(dir);
			var path = Path.Combine(dir, fileName);
			File.WriteAllBytes(path, texture.EncodeToPNG());
			// ギャラリーに反映
			NativeBridge.updateMediaMounted(path);
			NativeBridge.setResult(0);
		} catch (Exception e) {
			Debug.LogError("写真フォルダへの保存失敗: " + e.Message);
			NativeBridge.setResult(-1);
		}
		// This call sits after the catch, so it runs on both paths and only after the result has
		// been set.
		NativeBridge.setBusy(false);
	}
}
