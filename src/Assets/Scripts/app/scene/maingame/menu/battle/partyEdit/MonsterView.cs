/*
 * Lets a drag on a monster image also scroll the scroll view behind it. Begin, drag and end events
 * caught on the image are re-sent to the scroll rect's own handlers with the same pointer data. An
 * upward drag also puts a copy of this view under a ghost root. Call setup once after create. With
 * ghost true it registers none of the handlers. Every subscription is tied to this GameObject and
 * ends when it is destroyed.
 */
namespace app.scene.maingame.menu.battle.partyEdit
{
    using UnityEngine;
    using UnityEngine.UI;

    using UniRx;
    using UniRx.Triggers;

    using briteren.framework.util;
    using briteren.framework;

    using SmoothMoves;

    using ui;

    using ui.common;
    using ui.dialog;
    using ui.parts;
    using ui.parts.listView;
    using ui.parts.progress;
    using ui.parts.textView;
    using UnityEngine.EventSystems;

    public class MonsterView : Scene.Object
    {
        [SerializeField]
        private Image _image;


        #region prefab create

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Battle/PartyEdit/MonsterView";
            }
        }

        public static MonsterView create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<MonsterView>(prefabPath, parent);
        }

        #endregion

        /// <summary>
        /// ghostRoot also acts as a flag: while it is active, further upward drags create no new
        /// copy.
        /// </summary>
        public MonsterView setup(GameObject scrollRect , GameObject scrollContent , GameObject ghostRoot , bool ghost = false)
        {
            if (!ghost)
            {
                // ExecuteEvents.Execute runs the callback on the IBeginDragHandler components of
                // the scrollRect object itself, so the scroll rect starts its own drag from the
                // pointer data the image received.
                _image.OnBeginDragAsObservable ().Subscribe ((PointerEventData obj) => {
                    Debug.Log("BeginDrag");
                    ExecuteEvents.Execute<IBeginDragHandler>(scrollRect, obj, (recieveTarget, evt) =>
                    {

                        Debug.Log(this.gameObject.name + " Dragggggggg");
                        var ee = evt as PointerEventData;
                        if(ee != null)
                        {
                            recieveTarget.OnBeginDrag(ee);
                        }
                    });
                }).AddTo(gameObject);

                _image.OnEndDragAsObservable ().Subscribe ((PointerEventData obj) => {
                    Debug.Log("EndDrag");
                    ExecuteEvents.Execute<IEndDragHandler>(scrollRect, obj, (recieveTarget, evt) =>
                    {
                        Debug.Log(this.gameObject.name + " Dragggggggg");
                        var ee = evt as PointerEventData;
                        if(ee != null)
                        {
                            recieveTarget.OnEndDrag(ee);
                        }
                    });
                }).AddTo(gameObject);
                _image.OnDragAsObservable().Subscribe(obj =>
                 {

                     // An upward move counts only if it is more than 5 units in a single drag
                     // event: delta.y 6 makes a copy and 5 does not. ghostRoot is activated first,
                     // which is what stops later events from making more copies.
                     if (obj.delta.y > 5 && !ghostRoot.activeSelf)
                     {
                         Debug.Log(this.gameObject.name + " DragForY");
                         ghostRoot.gameObject.SetActive(true);
                         var ghostObj = this.gameObject.Clone(this.gameObject);
                         ghostObj.transform.localPosition = new Vector3(0, 0, 0);
                         ghostObj.transform.SetParent(ghostRoot.transform);

                         var ghostView = ghostObj.GetComponent<MonsterView>();
                         var originPos = ghostView.transform.position;
                         ghostView.transform.position = originPos;
                         Managers.inputManager.gameObject.SetActive(false);
                         Managers.inputManager.gameObject.SetActive(true);
                     }

                     // The drag is forwarded whether or not a copy was just made, so the scroll
                     // view keeps following the pointer.
                     ExecuteEvents.Execute<IDragHandler>(scrollRect, obj, (recieveTarget, evt) =>
                     {
                         Debug.Log(this.gameObject.name + " Dragggggggg");
                         var ee = evt as PointerEventData;
                         if(ee != null)
                         {
                             recieveTarget.OnDrag(ee);
                         }
                     });
                 }).AddTo(gameObject);
            }




            return this;
        }
    }
}
