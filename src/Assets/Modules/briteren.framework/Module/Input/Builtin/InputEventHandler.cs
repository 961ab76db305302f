/*
 * Base MonoBehaviour implementing Unity's begin-drag, end-drag, drag, pointer-exit, pointer-down
 * and pointer-up handler interfaces plus IInputHandler. Each callback is virtual and only logs the
 * object name and event, so subclasses override just the events they need and the rest keep
 * logging.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using briteren.framework.util;

namespace briteren.framework.input {
    public class InputEventHandler : CoroutineBehaviour,
        IBeginDragHandler,
        IEndDragHandler,
        IDragHandler,
        IPointerExitHandler,
            IPointerDownHandler,
        IPointerUpHandler,
        IInputHandler {

        /// <summary>
        /// Handling pointer-down also makes this object the press target, which Unity requires
        /// before it sends the matching OnPointerUp here.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) {
            Debug.Log(gameObject.name + ": OnPointerDown");
        }

        public virtual void OnPointerUp(PointerEventData eventData) {
            Debug.Log(gameObject.name + ": OnPointerUp");
        }

        public virtual void OnDrag(PointerEventData eventData) {
            Debug.Log(gameObject.name + ": OnDrag");
        }

        public virtual void OnPointerExit(PointerEventData eventData) {
            Debug.Log(gameObject.name + ": OnPointerExit");
        }

        public virtual void OnBeginDrag(PointerEventData eventData) {
            Debug.Log(gameObject.name + ": OnBeginDrag");
        }

        public virtual void OnEndDrag(PointerEventData eventData) {
            Debug.Log(gameObject.name + ": OnEndDrag");
        }
    }
}
