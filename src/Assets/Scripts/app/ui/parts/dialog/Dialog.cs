/*
 * A dialog that sizes itself vertically from its children. Dialog.create instantiates it under the
 * overlay dialog stack and runs the caller's initializer, which adds titles, buttons or other
 * content through setupContent. The dialog is then hidden until requestForOpen. Its height is
 * recomputed every frame from each child's LayoutElement and the VerticalLayoutGroup padding and
 * spacing. Opening and closing run as request components on the dialog's own object. Open waits
 * until the dialog just before it in the stack is inactive, so stacked dialogs show one at a time,
 * then scales in. Close scales out, hides the dialog and can destroy it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using briteren.framework;
using briteren.framework.request;
using UnityEngine.UI;
using app.ui.parts.button;
using briteren.framework.resource;
using app.sound;
using Button = app.ui.parts.button.Button;

namespace app.ui.parts.dialog
{
    public class Dialog : briteren.framework.util.MonoBehaviourEx
    {
        static string prefabPath = "Prefabs/Ui/Parts/Dialog/Dialog";

        Action _backKeyAction;
        /// <summary>
        /// Optional coroutine factory that the Open request runs with true after the scale-in,
        /// waiting for it to finish.
        /// </summary>
        public Func<bool /* isOpen */, IEnumerator> _onOpend;

        public static Dialog create(
            Action<Dialog> initializer
        )
        {
            // The dialog becomes the last child of the dialog stack; isOpenDialogExist reads the
            // sibling order there.
            var parent = Managers.overlayManager.dialogManager.dialogStack.gameObject;

            var dialog = ResourceManager
                .Instanciate<Dialog>(prefabPath, parent);
            Debug.Assert(dialog != null);

            // The initializer runs before adjustSize so the first height includes the added
            // content; the dialog then stays inactive until it is opened.
            initializer(dialog);
            dialog.adjustSize();
            dialog.gameObject.SetActive(false);

            return dialog;
        }

        public void Start()
        {
        }

        /// <summary>
        /// Resizing every frame keeps the height right when child preferred heights change after
        /// setup.
        /// </summary>
        public void Update()
        {
            this.adjustSize();
        }

        public Dialog setupWidth(float width)
        {
            var rect = GetComponent<RectTransform>();
            // Only the width is changed, and only when it differs, so the height set by adjustSize
            // is kept.
            if (rect.sizeDelta.x != width)
            {
                var size = rect.sizeDelta;
                size.x = width;
                rect.sizeDelta = size;
            }
            return this;
        }

        /// <summary>
        /// Sets only the height, to the sum from calculatePreferdHeight, and leaves the width
        /// unchanged.
        /// </summary>
        public void adjustSize()
        {
            var preferredSize = calculatePreferdHeight();
            var rect = GetComponent<RectTransform>();
            if (rect.sizeDelta.y != preferredSize)
            {
                var size = rect.sizeDelta;
                size.y = preferredSize;
                rect.sizeDelta = size;
            }
        }

        private List<GameObject> getChildren()
        {
            var children = new List<GameObject>();
            for (int i = 0; i < transform.childCount; ++i)
            {
                var child = transform.GetChild(i);
                children.Add(child.gameObject);
            }
            return children;
        }

        /// <summary>
        /// Counts only direct children that have a LayoutElement, whether they are active or not.
        /// </summary>
        private List<LayoutElement> getLayoutElements()
        {
            var layouts = new List<LayoutElement>();
            foreach (var child in getChildren())
            {
                var layout = child.GetComponent<LayoutElement>();
                if (layout != null)
                {
                    layouts.Add(layout);
                }
            }

            return layouts;
        }

        public RectOffset getPadding()
        {
            return GetComponent<VerticalLayoutGroup>().padding;
        }

        public void setPadding(RectOffset padding)
        {
           GetComponent<VerticalLayoutGroup>().padding = padding;
        }

        /// <summary>
        /// Adds the children's preferred heights, the top and bottom padding, and spacing once per
        /// gap. For example, children of 100 and 60 with padding 20/20 and spacing 10 give
        /// 100+60+20+20+10 = 210.
        /// </summary>
        private float calculatePreferdHeight()
        {
            float preferdHeight = 0;

            var layouts = getLayoutElements();
            foreach (var layout in layouts)
            {
                preferdHeight += layout.preferredHeight;
            }

            {
                var layout = GetComponent<VerticalLayoutGroup>();
                preferdHeight += layout.padding.top;
                preferdHeight += layout.padding.bottom;
                // The Max keeps spacing at 0 when there are no children.
                preferdHeight += layout.spacing * Mathf.Max(layouts.Count - 1, 0);
            }

            return preferdHeight;
        }

        public Dialog setupNeme(string name)
        {
            this.gameObject.name = name;
            return this;
        }

        public Dialog setupTitle(
            string text,
            int? fontSize = null
        )
        {
            // A null or empty text adds no title row.
            if(!string.IsNullOrEmpty(text))
            {
                this.setupContent<Title>(
                    content =>
                    {
                        content.text.text = text;
                        if(fontSize.HasValue)
                        {
                            content.text.fontSize = fontSize.Value;
                        }

                        var layout = content.GetComponent<LayoutElement>();
                        // The row height is the text's preferred height plus a fixed 30.
                        // useRectTransformSize is false so setupContent does not overwrite this.
                        layout.preferredHeight = content.text.preferredHeight + 30;
                        layout.minHeight = content.text.preferredHeight + 30;
                    },
                    Title.prefabPath,
                    false
                );
            }

            return this;
        }

        public Dialog setupButtons(
            List<Action<Button> > initializers
        )
        {
            // Builds one Buttons container and adds a Button for each initializer, in list order;
            // an empty list still adds an empty container.
            this.setupContent<Buttons>(
                content =>
                {
                    content.SetActive(true);
                    foreach(var initializer in initializers)
                    {
                        var button = Button.create(content.gameObject);
                        button.gameObject.SetActive(true);
                        initializer(button);
                    }
                },
                Buttons.prefabPath,
                false
            );

            return this;
        }

        /// <summary>
        /// Same as the overload above, but each button is configured from its SetupData instead of
        /// a callback.
        /// </summary>
        public Dialog setupButtons(
            List<Button.SetupData> setupDataList
        )
        {
            this.setupContent<Buttons>(
                content =>
                {
                    content.SetActive(true);
                    foreach(var setupData in setupDataList)
                    {
                        var button = Button.create(content.gameObject);
                        button.gameObject.SetActive(true);
                        button.setup(setupData);
                    }
                },
                Buttons.prefabPath,
                false
            );

            return this;
        }

        public Dialog setupContent<TContent>(
            Action<TContent> initializer,
            string prefabPath,
            bool useRectTransformSize = true
        )
        where TContent : Component
        {
            // Making the content a direct child of the dialog puts it into the height calculation.
            // A LayoutElement is added when the prefab has none, so it is always counted.
            var content = ResourceManager.Instanciate<TContent>(prefabPath, this.gameObject);
            content.gameObject.SetActive(true);

            var layout = content.gameObject.GetComponent<LayoutElement>();
            if (layout == null)
            {
                layout = content.gameObject.AddComponent<LayoutElement>();
            }

            initializer(content);

            // When true, the prefab's height replaces any min or preferred height the initializer
            // set.
            if (useRectTransformSize)
            {
                var rect = content.GetComponent<RectTransform>();
                layout.minHeight = rect.sizeDelta.y;
                layout.preferredHeight = rect.sizeDelta.y;
            }

            return this;
        }

#region BackKey
        public Dialog setupBackKeyAction(Action action)
        {
            _backKeyAction = action;
            return this;
        }

        /// <summary>
        /// The default back-key action closes the dialog and destroys it, since requestForClose
        /// destroys by default.
        /// </summary>
        public Dialog setupDefaultBackKeyAction()
        {
            _backKeyAction = () =>
            {
                this.requestForClose();
            };
            return this;
        }

        public void onBackKey()
        {
            // With no action set, the back key does nothing and plays no sound.
            if (_backKeyAction != null)
            {
                Managers.soundManager.requestPlay(SoundResourcesList.Type.キャンセル);
                _backKeyAction();
            }
        }
#endregion BackKey

        /// <summary>
        /// Checks only the sibling just before this dialog in the stack. When this dialog is the
        /// first child, GetChild(-1) throws, the catch swallows it, and the result is false.
        /// </summary>
        public bool isOpenDialogExist()
        {
            try
            {
                var prevIndex = this.transform.GetSiblingIndex() - 1;
                var prevSibling = this.transform.parent.GetChild(prevIndex);
                if (prevSibling.gameObject.activeSelf)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// isClosing and isOpening report whether the matching request component is present on the
        /// dialog's object.
        /// </summary>
        public bool isClosing {
            get {
                return GetComponent<DialogRequest.Close>() != null;
            }
        }

        public bool isOpening
        {
            get
            {
                return GetComponent<DialogRequest.Open>() != null;
            }
        }

        public DialogRequest.Open requestForOpen(float delay = 0f)
        {
            return this.executeRequest<DialogRequest.Open>()
                .start(delay);
        }

        public DialogRequest.Close requestForClose(bool destroyOnClose = true)
        {
            return this.executeRequest<DialogRequest.Close>()
                .start(destroyOnClose);
        }

		public class DialogRequest
        {
            // BaseRequest
            public class Base : RequestBehavior<Dialog>
            {
            }

            // Open
            public class Open : DialogRequest.Base
            {
                /// <summary>
                /// The scale is set to zero at once, so the dialog is invisible while it waits.
                /// Close.run uses that zero scale to tell that the scale-in has not started yet.
                /// </summary>
                public DialogRequest.Open start(
                    float delay
                )
                {
                    this.SetActive(true);
                    this.transform.localScale = new Vector3(0, 0, 0);
                    this.StartCoroutine(run(delay));
                    return this;
                }

                IEnumerator run(float delay)
                {
                    // Waiting here makes a new dialog open only after the one before it in the
                    // stack is hidden.
                    while (owner.isOpenDialogExist())
                    {
                        yield return null;
                    }

                    yield return new WaitForSeconds(delay);

                    // Scales from 0 to 1 over 0.15 s with easeInQuad.
                    yield return this.WaitComplete
                        (
                            this.tweenController.TweenScale(
                                0f,
                                1f,
                                0.15f,
                                uTools.EaseType.easeInQuad,
                                uTools.LoopStyle.Once
                            )
                        )
                    ;

                    if (owner._onOpend != null)
                    {
                        yield return this.StartCoroutine(owner._onOpend(true));
                    }

                    this.Close();
                }
            }

            // Close
            public class Close : DialogRequest.Base
            {
                public DialogRequest.Close start(bool destroyOnClose)
                {
                    this.StartCoroutine(run(destroyOnClose));
                    return this;
                }

                IEnumerator run(bool destroyOnClose)
                {
                    // A pending Open still at zero scale has not started its tween, so it is
                    // destroyed and the close goes ahead. Otherwise the close waits frame by frame
                    // until the Open request is gone.
                    while (this.GetComponent<DialogRequest.Open>() != null)
                    {
                        if (this.owner.transform.localScale == new Vector3(0, 0, 0))
                        {
                            GameObject.Destroy(this.GetComponent<DialogRequest.Open>());
                            break;
                        }

                        yield return null;
                    }

                    // A fixed 0.2 s pause comes before the 0.15 s scale-out.
                    yield return new WaitForSeconds(0.2f);

                    var tween = this.tweenController.TweenScale(
                            1f,
                            0f,
                            0.15f,
                            uTools.EaseType.easeInQuad,
                            uTools.LoopStyle.Once
                        )
                        ;

                    yield return this.WaitComplete(tween);

                    // The dialog is hidden first and destroyed only when destroyOnClose is true.
                    gameObject.SetActive(false);

                    if (destroyOnClose)
                    {
                        GameObject.Destroy(gameObject);
                    }

                    this.Close();
                }
            }
        }
    }
}
