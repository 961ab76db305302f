/*
 * Stack whose entries are its child GameObjects in sibling order: first is child 0, last the
 * highest index and lastMinusOne the one below it. Every accessor reads the hierarchy afresh, so
 * the stack changes as children are parented or destroyed. Lookups past either end return null
 * instead of throwing, and clear destroys all children at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using briteren.framework.util;

namespace briteren.framework.common {
    public class Stack<T> : CoroutineBehaviour where T : Component {
        public bool isEmpty {
            get {
                // list holds one entry per child, even when a child lacks T, so this tests for
                // children rather than T components.
                if(list.Count == 0) {
                    return true;
                }
                return false;
            }
        }

        public T first {
            get {
                try {
                    // GetChild throws on an out-of-range index, caught to return null; a child
                    // without T also yields null.
                    return transform.GetChild(0).GetComponent<T>();
                } catch(System.Exception e) {}

                return null;
            }
        }

        public T last {
            get {
                try {
                    return transform.GetChild(transform.childCount - 1).GetComponent<T>();
                }catch(System.Exception e) {}

                return null;
            }
        }

        public T lastMinusOne {
            get {
                try {
                    // With one child the index is -1, which throws and returns null.
                    return transform.GetChild(transform.childCount - 2).GetComponent<T>();
                }catch(System.Exception e) {}

                return null;
            }
        }

        public void clear() {
            List<GameObject> targets = new List<GameObject>();
            for(int i = 0; i < transform.childCount; i++) {
                Transform ch = transform.GetChild(i);
                if(ch != null && ch.gameObject != null) {
                    targets.Add(ch.gameObject);
                }
            }

            // Destruction happens at frame end, so isEmpty is still false straight after clear.
            foreach(var target in targets) {
                if(target != null) {
                    GameObject.Destroy(target);
                }
            }
        }

        public List<T> list {
            get {
                List<T> targets = new List<T>();
                for(int i = 0; i < transform.childCount; i++) {
                    GameObject go = transform.GetChild(i).gameObject;
                    if(go != null) {
                        // GetComponent's result is added even when null, so Count always equals
                        // childCount.
                        targets.Add(go.GetComponent<T>());
                    }
                }
                return targets;
            }
        }
    }
}
