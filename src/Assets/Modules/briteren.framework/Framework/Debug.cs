/**
 * @brief ログ出力 (UnityEngine.Debugへ).
 */
public class Debug {
    static public void Log(object message) {
        UnityEngine.Debug.Log(message);
    }

    static public void LogError(object message) {
        UnityEngine.Debug.LogError(message);
    }

    static public void Assert(bool condition) {
        UnityEngine.Debug.Assert(condition);
    }
}

namespace briteren.framework.platform {
    public class Debug : global::Debug {
    }
}
