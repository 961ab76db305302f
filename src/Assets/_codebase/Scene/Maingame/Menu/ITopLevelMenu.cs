namespace app.scene.maingame.menu
{
    // フッターから開く最上位のメニュー: バックキーでタイトルに戻る確認をする
    public interface ITopLevelMenu
    {
    }
}
