/*
 * Overrides every pointer and drag callback of InputEventHandler with a "Block!!" log and nothing
 * else. Because Unity's event system delivers each event to the nearest object with a matching
 * handler, events landing here stop at this object and do not reach handlers on its parents.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace briteren.framework.input {
    public class InputEventBlocker : InputEventHandler {

        public override void OnPointerDown(PointerEventData eventData) {
            Debug.Log("Block!!: " + gameObject.name + ": OnPointerDown");
        }

        public override void OnPointerUp(PointerEventData eventData) {
            Debug.Log("Block!!: " + gameObject.name + ": OnPointerUp");
        }

        public override void OnDrag(PointerEventData eventData) {
            Debug.Log("Block!!: " + gameObject.name + ": OnDrag");
        }

        public override void OnPointerExit(PointerEventData eventData) {
            Debug.Log("Block!!: " + gameObject.name + ": OnPointerExit");
        }

        public override void OnBeginDrag(PointerEventData eventData) {
            Debug.Log("Block!!: " + gameObject.name + ": OnBeginDrag");
        }

        public override void OnEndDrag(PointerEventData eventData) {
            Debug.Log("Block!!: " + gameObject.name + ": OnEndDrag");
        }
    }
}
