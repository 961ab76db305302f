/*
 * Static path strings shared by the framework: the persistent data folder, the dictionary file
 * name and extension, resource folder prefixes for prefabs, sounds and atlases, and screenshot
 * locations. ScreenShot.SAVE_PATH is built from PATH_DATA when the nested type is initialized,
 * giving "<persistent data path>/Screenshot".
 */
using UnityEngine;

namespace briteren.framework {
    public class Define {

        // 保存先                   /storage/emulated/0/Android/data/パッケージ名/files/
        public static string PATH_DATA = Application.persistentDataPath;
        public static string FILE_DICTIONARYNAME = "dictionary";                // 多言語辞書を保存するファイル名
        public static string FILE_DICTIONARYEXT = "dat";                        // 多言語辞書を保存するファイルの拡張子

        // Prefab関連
        public class Prefab {
            /// <summary>
            /// Every prefix ends in a slash so a caller can append a bare resource name, as
            /// BlockingPanel.create does: DIR + "BlockingPanel" gives "Prefabs/BlockingPanel".
            /// </summary>
            public static string DIR = "Prefabs/";
            public static string WINDOWDIR = "Prefabs/Window/";
            public static string BUTTONDIR = "Prefabs/Button/";
            public static string SCENE = "Prefabs/Scene/";
            public static string BGM = "Sound/Bgm/";
            public static string SE = "Sound/Se/";
            public static string ATLAS_BG_DIR = "Atlas/";
        }

        public class ScreenShot {
            // 保存先                   /storage/emulated/0/Android/data/パッケージ名/files/Screenshot
            public static string SAVE_PATH = string.Format("{0}/Screenshot", PATH_DATA);

            // パス取得は重い処理なので、計算結果をキャッシュ
            public static string PICTURES_PATH = null;
            /// <summary>
            /// These stay null until something assigns them, so code that reads them must handle
            /// the unset case.
            /// </summary>
            public static string SCREEN_SHOT_FILE = null;
            public static string STAMP_FILE = null;
        }
    }
}
