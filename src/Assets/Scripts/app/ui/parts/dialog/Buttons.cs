/*
 * Marks a dialog's button row and holds its prefab path.
 */
using briteren.framework.util;

namespace app.ui.parts.dialog
{
    public class Buttons : MonoBehaviourEx
    {
        public static string prefabPath = "Prefabs/Ui/Parts/Dialog/Buttons";
    }
}
