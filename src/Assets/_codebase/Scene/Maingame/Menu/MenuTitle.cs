/*
 * Title view loaded from a prefab; create instantiates it under parent through ResourceManager,
 * and the text setter and iconImage getter assert that their serialized references are wired.
 */
#region

using briteren.framework;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace app.scene.maingame.menu
{
    public class MenuTitle : Scene.Object
    {
        [SerializeField] private Text _text;
        [SerializeField] private Image _iconImage;

        private static readonly string prefabPath = "Prefabs/Scene/MainGame/Menu/MenuTitle";

        /// <summary>
        /// Write-only: the text cannot be read back from here.
        /// </summary>
        public string text
        {
            set
            {
                Debug.Assert(_text != null);
                _text.text = value;
            }
        }

        public Image iconImage
        {
            get
            {
                Debug.Assert(_iconImage != null);
                return _iconImage;
            }
        }

        public new static MenuTitle create(GameObject parent)
        {
            return briteren.framework.resource.ResourceManager.Instanciate<MenuTitle>(prefabPath, parent);
        }
    }
}
