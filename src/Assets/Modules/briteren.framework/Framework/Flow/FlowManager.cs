/*
 * Treats its child GameObjects as the open items: isEmpty is true when it has no children, and
 * clean destroys every child.
 */
using System.Collections.Generic;

using UnityEngine;

using briteren.framework.util;

namespace briteren.framework.flow {
    public class FlowManager : CoroutineBehaviour {
        public bool isEmpty {
            get {
                return transform.childCount == 0;
            }
        }

        public void clean() {
            // Children are gathered first and destroyed afterwards; Destroy is deferred to the end
            // of the frame, so isEmpty still reports false right after clean.
            List<GameObject> targets = new List<GameObject>();
            for(int i = 0; i < transform.childCount; i++) {
                GameObject go = transform.GetChild(i).gameObject;
                if(go != null && go.gameObject != null) {
                    targets.Add(go.gameObject);
                }
            }

            foreach(var target in targets) {
                if(target != null) {
                    Destroy(target);
                }
            }
        }
    }
}
