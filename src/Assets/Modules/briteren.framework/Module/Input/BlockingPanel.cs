/*
 * Panel loaded from the "Prefabs/BlockingPanel" resource whose Image is shown while its Locks set
 * is locked and hidden otherwise, synced every frame in Update. enable reports the lock state
 * rather than the image, so it can change a frame before the image follows.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using briteren.framework.util;
using briteren.framework.resource;

namespace briteren.framework.input {
    public class BlockingPanel : CoroutineBehaviour {
        [SerializeField]
        private Image _image;
        private Locks _locks = new Locks();

        public Locks locks {
            get {
                return _locks;
            }
        }

        static public BlockingPanel create(GameObject parent) {
            var go = ResourceManager.Instanciate<BlockingPanel>(Define.Prefab.DIR + "BlockingPanel", parent);
            return go.GetComponent<BlockingPanel>();
        }

        public bool enable {
            get {
                return _locks.isLocked;
            }
        }

        public void Update() {
            if(_locks.isLocked == true) {
                // Writes enabled only when it differs, and skips the sync if no Image is assigned.
                if(_image != null && _image.enabled == false) {
                    _image.enabled = true;
                }
            }else {
                if(_image != null && _image.enabled == true) {
                    _image.enabled = false;
                }
            }
        }
    }
}
