/*
 * A terms-of-use button component created by loading its prefab from Resources at prefabPath under
 * a given parent. It exposes the serialized Button for click subscriptions.
 */
using app.util;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.termsOfUse
{

    public class TermsOfUseButton : app.util.Behaviour
    {
        public static string prefabPath = "Prefabs/Scene/TermsOfUse/TermsOfUseButton";

        public Button button { get { return _button; } }
        [SerializeField]
        Button _button;

        public static TermsOfUseButton create(GameObject parent)
        {
            return loadPrefabFromResources<TermsOfUseButton>(prefabPath, parent);
        }

    }
}
