/*
 * Turns all UI input on or off by activating or deactivating the serialized EventSystem
 * GameObject. A coroutine started in Start runs every frame and disables input while _lockList is
 * locked, re-enabling it once no lock holds. The enable setter is private, so other code controls
 * input only by taking locks through inputLock.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using briteren.framework.util;

namespace briteren.framework.input {
    public class InputManager : MonoBehaviour {
        [SerializeField]
        private GameObject _eventSystem;

        [SerializeField]
        private LockList _lockList;

        public bool enable {
            get {
                return _eventSystem.activeSelf;
            }

            private set {
                if(_eventSystem.activeSelf != value) {
                    _eventSystem.SetActive(value);
                }
            }
        }

        public bool disable {
            get {
                return !enable;
            }

            private set {
                enable = !value;
            }
        }

        public void reflesh() {
            if(enable) {
                // Only an active EventSystem is cycled off and back on; a disabled one is left
                // alone.
                enable = false;
                enable = true;
            }
        }

        public Lock inputLock(GameObject owner, float timeOut = 5f) {
            // A null owner gets no lock and a null result.
            if(owner == null) {
                return null;
            }

            // Exactly -1 uses setTimeout() with no argument; any other value is passed on, 5 by
            // default.
            if(timeOut == -1) {
                return _lockList.createLock(owner).setTimeout();
            }

            return _lockList.createLock(owner).setTimeout(timeOut);
        }

        public bool isLockedBy<TComponent>() where TComponent : Component {
            return _lockList.isLockedBy<TComponent>();
        }

        private IEnumerator Start() {
            while(true) {
                disable = _lockList.isLocked();

                yield return null;
            }
        }
    }
}
