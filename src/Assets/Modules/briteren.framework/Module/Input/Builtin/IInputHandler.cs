namespace briteren.framework.input {
    // 入力イベントを受け取るハンドラ (InputEventHandler) の目印
    public interface IInputHandler {
    }
}
