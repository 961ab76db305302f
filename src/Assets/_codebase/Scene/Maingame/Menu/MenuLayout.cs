/*
 * Builds one menu screen from a prefab holding a title, a back button and one content view under
 * anchors, and slides them in and out. Callers chain create, setupTitle, setupContent and
 * setupBackButton, then run requestOpen as a coroutine; back runs requestClose and then the stored
 * back action. The title moves between x -640 and 0, and the back button and content move between
 * +640 and 0, all in parallel. The Content variants move only the content, so it can be swapped
 * while the title stays put.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using briteren.framework;
using briteren.framework.util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace app.scene.maingame.menu
{
    public class MenuLayout : Scene.Object
    {
        /// <summary>
        /// Both are 0.125 seconds; the coroutines wait this fixed time rather than on the tweens,
        /// which works because every tween uses the same length.
        /// </summary>
        private const float DEFAULT_SLIDEIN_DURATION = 0.125f;
        private const float DEFAULT_SLIDEOUT_DURATION = 0.125f;

        private const float MENU_TITLE_SLIDE_SATART_POSITION_X = -640;
        private const float CONTENT_SATART_POSITION_X = 640;

        [SerializeField] private GameObject _titleAnchor;
        private MenuTitle _title;

        [SerializeField] private GameObject _buttonAnchor;
        [SerializeField] private Button _backButton;
        [SerializeField] private GameObject _contentAnchor;
        /// <summary>
        /// Null until setupContent runs and again after destroyContent; every animation skips it
        /// while it is null.
        /// </summary>
        private MonoBehaviour _content;

        /// <summary>
        /// Set only by the first setupBackButton call; back runs it after the close slide.
        /// </summary>
        private Action _backAction;

        public static string prefabPath => "Prefabs/Scene/MainGame/Menu/MenuLayout";

        public GameObject titleAnchor
        {
            get
            {
                Debug.Assert(_titleAnchor != null);
                return _titleAnchor;
            }
        }

        public GameObject contentAnchor
        {
            get
            {
                Debug.Assert(_contentAnchor != null);
                return _contentAnchor;
            }
        }



        /// <summary>
        /// The as cast gives null when no content is set or when the content is not a T.
        /// </summary>
        public T content<T>() where T : MenuContent
        {
            return _content as T;
        }

        public static MenuLayout create(GameObject parent)
        {
            var layout = parent.loadPrefabFromResources<MenuLayout>(prefabPath);

            layout.setupName("レイアウト");

            return layout;
        }



        /// <summary>
        /// Places the parts at their off-screen starts without animating; setupTitle must run first
        /// because _title is not null-checked.
        /// </summary>
        public MenuLayout setupInitialPosition()
        {
            _title.transform.SetLocalPosX(MENU_TITLE_SLIDE_SATART_POSITION_X);
            _backButton.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
            if (_content != null)
            {
                _content.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
            }

            return this;
        }

        public MenuLayout setupName(string name)
        {
            gameObject.name = name;
            return this;
        }

        /// <summary>
        /// Instantiates a new title on each call; a null or empty iconName hides the icon,
        /// otherwise the sprite is looked up by that name in the Atlas_menu atlas.
        /// </summary>
        public MenuLayout setupTitle(string titleText, string iconName)
        {
            _title = MenuTitle.create(titleAnchor);
            _title.gameObject.SetActive(true);
            _title.text = titleText;
            if (string.IsNullOrEmpty(iconName))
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
        /// Stores whatever createFunc builds under contentAnchor, without activating it as the
        /// prefab overload does.
        /// </summary>
        public MenuLayout setupContent<TContent>(Func<GameObject, MonoBehaviour> createFunc)
        {
            _content = createFunc(contentAnchor);

            return this;
        }

        /// <summary>
        /// Needs content to be set; Unity destroys the object at the end of the frame, so content
        /// created right after this call exists alongside it until then.
        /// </summary>
        public void destroyContent()
        {
            Destroy(_content.gameObject);
            _content = null;
        }

        public MenuLayout setupContent<TContent>(string prefabPath, Action<TContent> contentInit)
            where TContent : MonoBehaviour
        {
            var m = contentAnchor.loadPrefabFromResources<TContent>(prefabPath);
            Debug.Assert(m != null);
            Debug.Assert(contentInit != null);
            _content = m;
            m.gameObject.SetActive(true);

            // Init runs after activation, so contentInit sees an active object.
            contentInit(m);

            return this;
        }

        /// <summary>
        /// The cancel sound and the back action wait for the close slide to finish.
        /// </summary>
        public void back()
        {
            var waiter = requestClose(
                () =>
                {
                    Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.キャンセル);
                    _backAction();
                });

            StartCoroutine(waiter);
        }

        public MenuLayout setupBackButton(Action onBack)
        {
            // The anchor's active state is the guard: only the first call stores onBack and
            // subscribes, so later calls keep that action and add no second handler. The
            // subscription ends with this GameObject.
            if (_buttonAnchor.activeSelf == false)
            {
                _backAction = onBack;
                _buttonAnchor.SetActive(true);
                _backButton.OnClickAsObservable().Subscribe(_ =>
                {
                    Debug.Log("戻るボタンがタップされました。");
                    back();
                }).AddTo(gameObject);
            }

            return this;
        }

        public bool isBackButtonEnable
        {
            get { return _buttonAnchor.activeSelf; }
        }

        /// <summary>
        /// Activates the layout, snaps each part to its start position and starts all tweens at
        /// once; requires setupTitle to have run.
        /// </summary>
        public IEnumerator requestOpen()
        {
            gameObject.SetActive(true);

            var duration = DEFAULT_SLIDEIN_DURATION;

            var waiters = new List<IEnumerator>();
            {
                _title.transform.SetLocalPosX(MENU_TITLE_SLIDE_SATART_POSITION_X);
                _title.gameObject.SetActive(true);

                var to = _title.transform.localPosition;
                to.x = 0;
                _title.gameObject.tweenController().TweenPosition(to, duration);
            }
            {
                _backButton.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
                _backButton.gameObject.SetActive(true);

                var to = _backButton.gameObject.transform.localPosition;
                to.x = 0;
                _backButton.gameObject.tweenController().TweenPosition(to, duration);
            }
            if (_content != null)
            {
                _content.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
                _content.gameObject.SetActive(true);

                var to = _content.gameObject.transform.localPosition;
                to.x = 0;
                _content.gameObject.gameObject.tweenController().TweenPosition(to, duration);
            }


            yield return wait(DEFAULT_SLIDEOUT_DURATION);
        }

        /// <summary>
        /// The layout stays active after closing; onComplete, when given, runs after the fixed
        /// wait.
        /// </summary>
        public IEnumerator requestClose(Action onComplete = null)
        {
            var duration = DEFAULT_SLIDEOUT_DURATION;
            {
                var to = _title.transform.localPosition;
                to.x = MENU_TITLE_SLIDE_SATART_POSITION_X;

                _title.gameObject.tweenController().TweenPosition(to, duration);
            }
            {
                var to = _backButton.gameObject.transform.localPosition;
                to.x = CONTENT_SATART_POSITION_X;

                _backButton.gameObject.tweenController().TweenPosition(to, duration);
            }
            if (_content != null)
            {
                var to = _content.gameObject.transform.localPosition;
                to.x = CONTENT_SATART_POSITION_X;

                _content.gameObject.gameObject.tweenController().TweenPosition(to, duration);
            }

            yield return wait(DEFAULT_SLIDEOUT_DURATION);

            if (onComplete != null)
            {
                onComplete();
            }
        }



        /// <summary>
        /// Same slide as requestOpen but for the content alone; the title and back button stay
        /// where they are.
        /// </summary>
        public IEnumerator requestOpenContent()
        {
            gameObject.SetActive(true);

            var duration = DEFAULT_SLIDEIN_DURATION;

            if (_content != null)
            {
                _content.gameObject.transform.SetLocalPosX(CONTENT_SATART_POSITION_X);
                _content.gameObject.SetActive(true);

                var to = _content.gameObject.transform.localPosition;
                to.x = 0;
                _content.gameObject.gameObject.tweenController().TweenPosition(to, duration);
            }

            yield return wait(DEFAULT_SLIDEOUT_DURATION);
        }

        /// <summary>
        /// Content-only counterpart of requestClose.
        /// </summary>
        public IEnumerator requestCloseContent(Action onComplete = null)
        {
            var duration = DEFAULT_SLIDEOUT_DURATION;

            if (_content != null)
            {
                var to = _content.gameObject.transform.localPosition;
                to.x = CONTENT_SATART_POSITION_X;

                _content.gameObject.gameObject.tweenController().TweenPosition(to, duration);
            }

            yield return wait(DEFAULT_SLIDEIN_DURATION);

            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
