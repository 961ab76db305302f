/*
 * Disposal container created when the runtime initializes; the attribute names no load type, so
 * that is after the first scene loads. add deactivates a GameObject and reparents it here, and the
 * Start coroutine destroys every child each frame.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using briteren.framework.util;

namespace briteren.framework.common {
    public class TrashBox : CoroutineBehaviour {
        static private TrashBox _instance = null;

        [RuntimeInitializeOnLoadMethod]
        static private void Initialize() {
            _instance = BehaviourEx.loadPrefabFromResources<TrashBox>(prefabPath);
            _instance.SetActive(true);
        }

        static public string prefabPath {
            get {
                return "Prefabs/TrashBox";
            }
        }

        static public void add(GameObject trash) {
            // Needs Initialize to have run, since it reparents under _instance.
            trash.gameObject.SetActive(false);

            trash.transform.SetParent(_instance.transform);
        }

        private IEnumerator Start(){
            while(true) {
                {
                    // Destroy is deferred, so childCount does not shrink while this loop walks the
                    // children.
                    for(int i = 0; i < transform.childCount; i++) {
                        var child = transform.GetChild(i);

                        Destroy(child.gameObject);
                    }
                }

                yield return null;
            }
        }
    }
}
