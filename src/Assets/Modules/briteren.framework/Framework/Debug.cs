/*
 * Passes log messages straight to UnityEngine.Debug.Log.
 */
namespace briteren.framework.platform {
    /**
     * @brief ログ出力 (UnityEngine.Debugへ).
     */
    public static class Debug {
        static public void Log(object message) {
            UnityEngine.Debug.Log(message);
        }
    }
}
