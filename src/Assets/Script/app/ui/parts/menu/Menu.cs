/*
 * A sliding menu panel and its title row. Callers create the menu from its prefab, then chain the
 * setup methods, each returning this, to add a title, a back button and optional content.
 * setupTitle must run before setupInitialPosition, requestOpen or requestClose, since all three
 * move _title. requestOpen and requestClose are coroutines that tween the title, button and
 * content at the same time and wait for all of them. back plays the close animation first and only
 * then runs the stored back action.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using briteren.framework;
using briteren.framework.util;
using briteren.framework.resource;
using app.web;
using app.sound;
using app.ui.parts.button;
using uTools;
using Button = app.ui.parts.button.Button;

namespace app.ui.parts.menu
{
    public class Menu : CoroutineBehaviour
    {
        [SerializeField]
        GameObject _titleAnchor;
        /// <summary>
        /// Created by setupTitle and null until then.
        /// </summary>
        Title _title;

        [SerializeField]
        GameObject _buttonAnchor;
        [SerializeField]
        Button _button;

        [SerializeField]
        GameObject _contentAnchor;
        /// <summary>
        /// Optional content, set only by setupContent; every positioning and animation step skips
        /// it when null.
        /// </summary>
        Component _content;

        /// <summary>
        /// Set by the first setupBackButton call and invoked by back after the close animation
        /// finishes.
        /// </summary>
        Action _backAction;

        // 固定値
        const float DEFAULT_SLIDEIN_DURATION = 0.125f;
        const float DEFAULT_SLIDEOUT_DURATION = 0.125f;
        /// <summary>
        /// Off-screen start x: the title sits 640 units left of its resting x of 0, and the button
        /// and content sit 640 units right of it.
        /// </summary>
        const float MENU_TITLE_SLIDE_SATART_POSITION_X = -640f;
        const float CONTENT_SATART_POSITION_X = 640f; 

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Ui/Parts/Menu/Menu";
            }
        }

        public GameObject titleAnchor
        {
            get {
                Debug.Assert(_titleAnchor != null);
                return _titleAnchor;
            }
        }

        public GameObject contentAnchor
        {
            get {
                Debug.Assert(_contentAnchor != null);
                return _contentAnchor;
            }
        }

        public static Menu create(GameObject parent)
        {
            return ResourceManager.Instanciate<Menu>(prefabPath, parent);
        }

        /// <summary>
        /// Snaps the title left and the button and optional content right to their off-screen x
        /// without animating.
        /// </summary>
        public Menu setupInitialPosition()
        {
            _title.transform.SetLocalPosX(MENU_TITLE_SLIDE_SATART_POSITION_X);
            _button.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
            if (_content != null)
            {
                _content.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
            }
            return this;

        }
        //setup
        public void setup()
        {

        }
         //setupName
        public Menu setupName(string name)
        {
            this.gameObject.name = name;
            return this;
        }

        //setupTitle
        public Menu setupTitle(string titleText, string iconName)
        {
            // Instantiates a new title row under the title anchor each time it is called.
            _title = Title.create(titleAnchor);
            _title.gameObject.SetActive(true);
            _title.text = titleText;
            
            // A null or empty icon name hides the icon image; otherwise the sprite named iconName
            // is loaded from the "Atlas_menu" atlas.
            if(string.IsNullOrEmpty(iconName))
            {
                _title.iconImage.gameObject.SetActive(false);
            }
            else
            {
                _title.iconImage.sprite = uGUIHelper.GetSprite("Atlas_menu", iconName);
            }
            return this;
        }

        /// <summary>
        /// Hands the raw content anchor to the caller to build on; anything built this way is not
        /// stored in _content, so the open and close slides leave it in place.
        /// </summary>
        public Menu setupContentAnchor(Action<GameObject> setupper)
        {
            setupper(_contentAnchor);
            return this;
        }

        //setupContent
        public Menu setupContent<TContent>(string prefabPath,
                                                    Action<TContent> contentInit)
                                                    where TContent : Component
        {
            // The content is created under the content anchor and stored in _content so the slides
            // move it. It is activated before contentInit runs, and a second call replaces the
            // stored reference.
            var content = ResourceManager.Instanciate<TContent>(prefabPath, this.contentAnchor);
            Debug.Assert(content != null);

            Debug.Assert(contentInit != null);

            _content = content;
            content.gameObject.SetActive(true);
            contentInit(content);

            return this;

        }
    
        public void back()
        {
            // The cancel sound and the back action run inside requestClose's completion callback,
            // after the slide-out ends and before the menu is deactivated.
            var requestAndWait = requestClose(() =>
            {
                Managers.soundManager.requestPlay(SoundResourcesList.Type.キャンセル);
                _backAction();
            })
                ;
            this.StartCoroutine(requestAndWait);
        }
       
        public Menu setupBackButton(
            Action onBack
        )
        {
            // Only the first call wires the button, because that call activates the anchor; later
            // calls keep the first onBack.
            if (!_buttonAnchor.activeSelf)
            {
                _button.soundType = SoundResourcesList.Type.戻る;
                _buttonAnchor.SetActive(true);

                _backAction = onBack;
                _button.onTap =
                    () =>
                    {
                        Debug.Log("戻るボタンがタップされました。");
                        this.back();
                    }
                    ;
            }
            return this;
        }
       
        /// <summary>
        /// True once setupBackButton has activated the button anchor.
        /// </summary>
        public bool isBackButtonEnable {
            get {
                return _buttonAnchor.activeSelf;
            }
        }

        /// <summary>
        /// Activates the menu and tweens every part to x = 0 over 0.125 s with easeInQuad. It waits
        /// for all tweens, then one more frame.
        /// </summary>
        public IEnumerator requestOpen()
        {
            this.gameObject.SetActive(true);

            var duration = DEFAULT_SLIDEIN_DURATION;

            var waiters = new List<IEnumerator>();
            // タイトルスライド
            {
                // Resetting the start x here lets a menu reopened after requestClose slide in from
                // off-screen again.
                _title.transform.SetLocalPosX(MENU_TITLE_SLIDE_SATART_POSITION_X);
                _title.gameObject.SetActive(true);

                var to = _title.transform.localPosition;
                to.x = 0;
                var tweener = _title.gameObject.tweenController()
                    .TweenPosition(to,duration, false, EaseType.easeInQuad, LoopStyle.Once);
                var waiter = WaitFor(tweener);
                waiters.Add(waiter);
            }

            // ボタンスライド
            {
                _button.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
                _button.gameObject.SetActive(true);

                var to = _button.gameObject.transform.localPosition;
                to.x = 0;
                var tweener = _button.gameObject.tweenController()
                    .TweenPosition(to,duration, false, EaseType.easeInQuad, LoopStyle.Once);
                var waiter = WaitFor(tweener);
                waiters.Add(waiter);
            }

            // コンテンツスライド
            if (_content != null)
            {
                _content.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
                _content.gameObject.SetActive(true);

                var to = _content.gameObject.transform.localPosition;
                to.x = 0;
                var tweener = _content.gameObject.tweenController()
                    .TweenPosition(to,duration, false, EaseType.easeInQuad, LoopStyle.Once);
                var waiter = WaitFor(tweener);
                waiters.Add(waiter);
            }

            yield return WaitComplete(waiters);

            yield return null;
        }

        public IEnumerator requestClose(
            Action onComplete = null
        )
        {
            // Tweens each part from its current x back to its off-screen x. After all tweens end
            // it runs onComplete, if one is given, and then deactivates the menu.
            var duration = DEFAULT_SLIDEOUT_DURATION;

            var waiters = new List<IEnumerator>();
            // タイトルスライドアウト
            {
                var to = _title.transform.localPosition;
                to.x = MENU_TITLE_SLIDE_SATART_POSITION_X;
                var tweener = _title.gameObject.tweenController()
                    .TweenPosition(to,duration, false, EaseType.easeInQuad, LoopStyle.Once);
                var waiter = WaitFor(tweener);
                waiters.Add(waiter);
            }
             
            // ボタンスライドアウト
            {
                var to = _button.gameObject.transform.localPosition;
                to.x = CONTENT_SATART_POSITION_X;
                var tweener = _button.gameObject.tweenController()
                    .TweenPosition(to,duration, false, EaseType.easeInQuad, LoopStyle.Once);
                var waiter = WaitFor(tweener);
                waiters.Add(waiter);
            }

            // コンテンツスライドアウト
            if (_content != null)
            {
                var to = _content.gameObject.transform.localPosition;
                to.x = CONTENT_SATART_POSITION_X;
                var tweener = _content.gameObject.tweenController()
                    .TweenPosition(to,duration, false, EaseType.easeInQuad, LoopStyle.Once);
                var waiter = WaitFor(tweener);
                waiters.Add(waiter);
            }
    
            yield return WaitComplete(waiters);

            if(onComplete != null)
            {
                onComplete();
            }
            
            this.SetActive(false);
            yield return null;
        }
    }

    /// <summary>
    /// Title row of a menu: the text can only be set, and the icon image is exposed so setupTitle
    /// can hide it or give it a sprite.
    /// </summary>
    public class Title : MonoBehaviour
    {
        [SerializeField]
        Text _text;

        [SerializeField]
        Image _iconImage;

        static readonly string prefabPath = "Prefabs/Ui/Parts/Menu/Title";                   

        public string text
        {
            set
            {
                Debug.Assert(_text != null);
                _text.text = value;
            }  
        }

        public Image iconImage
        {
            get
            {
                Debug.Assert(_iconImage != null);
                return _iconImage;
            }
        }

        public static Title create(GameObject parent)
        {
            return ResourceManager.Instanciate<Title>(prefabPath, parent);
        }
    }
}
