/*
 * Title row for dialogs; it exposes its Text so Dialog.setupTitle can set the string, font size
 * and height.
 */
using UnityEngine;
using UnityEngine.UI;
using briteren.framework.util;

namespace app.ui.parts.dialog
{
    public class Title : MonoBehaviourEx
    {
        [SerializeField]
        Text _text;

        public static string prefabPath = "Prefabs/Ui/Parts/Dialog/Title";

        public Text text { get { return _text; } }
    }
}
