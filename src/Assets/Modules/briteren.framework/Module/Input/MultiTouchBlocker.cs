/*
 * Shows its Image while fingers are down and multi-touch is on. When the last finger lifts it
 * hides the image and turns Input.multiTouchEnabled off, after which Update keeps the image hidden
 * until other code turns multi-touch on again.
 */
using UnityEngine;
using UnityEngine.UI;

using briteren.framework.resource;

using briteren.framework.util;

namespace briteren.framework.input {
    public class MultiTouchBlocker : MonoBehaviour {
        [SerializeField]
        private Image _image = null;

        static public MultiTouchBlocker create(GameObject parent) {
            var go = ResourceManager.Instanciate(Define.Prefab.DIR + "MultiTouchBlocker", parent);
            return go.GetComponent<MultiTouchBlocker>();
        }

        private void Update() {
            if(Input.multiTouchEnabled == false) {
                _image.enabled = false;
                return;
            }

            if(Input.touchCount > 0) {
                if(_image.enabled == false) {
                    _image.enabled = true;
                }
            }else {
                if(_image.enabled == true) {
                    _image.enabled = false;
                    // Runs only on the shown-to-hidden transition, so multi-touch is switched off
                    // once per touch sequence.
                    Input.multiTouchEnabled = false;
                }
            }
        }
    }
}
