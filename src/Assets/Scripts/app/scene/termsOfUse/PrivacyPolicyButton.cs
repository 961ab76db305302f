/*
 * A privacy-policy button component created by loading its prefab from Resources at prefabPath
 * under a given parent. It exposes the serialized Button so callers can subscribe to clicks.
 */
using app.util;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.termsOfUse
{

    public class PrivacyPolicyButton : app.util.Behaviour
    {
        public static string prefabPath = "Prefabs/Scene/TermsOfUse/PrivacyPolicyButton";

        public Button button { get { return _button; } }
        [SerializeField]
        Button _button;

        public static PrivacyPolicyButton create(GameObject parent)
        {
            return loadPrefabFromResources<PrivacyPolicyButton>(prefabPath, parent);
        }

    }
}
