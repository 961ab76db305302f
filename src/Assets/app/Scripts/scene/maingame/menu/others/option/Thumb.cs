/*
 * Implements the movable knob of a slide toggle, whose local x is kept within -40 to 40. Its
 * position is read as a 0-to-1 value and as an end state (LEFT, RIHGT or in between). It can be
 * snapped to an end at once through state, or animated there by slide. Dragging moves the knob
 * with the pointer, and releasing a drag slides it to the nearer end. A tap, on the knob or passed
 * on from the parent through onTap, slides it to the opposite end. Drag and release input is
 * ignored while a slide tween runs.
 */
namespace app.scene.maingame.menu.others.option
{
    using UnityEngine;
    using UniRx.Triggers;
    using UnityEngine.EventSystems;
    using UniRx;
    using uTools;

    /*
     * スライドトグルのツマミ
     */
    public class Thumb : Scene.Object
    {
        /*
         * スライド状態
         */
        public enum State
        {
            /*
            * 左端
            */
            LEFT = -1,

            /*
             * それ以外の位置
             */
            ELSE = 0,

            /*
             * 右端
             */
            RIHGT = 1
        };

        /*
         * スライド時間(秒)
         */
        private static float SLIDE_DURATION = 0.1f;

        /*
         * スライド距離(ピクセル)
         */
        private static int SLIDE_OFFSET = 40;

        /*
         * 左側スライド時のローカル座標X
         */
        private static int LEFT_SLIDE_LOCAL_POSITION_X = -SLIDE_OFFSET;

        /*
         * 右側スライド時のローカル座標X
         */
        private static int RIGHT_SLIDE_LOCAL_POSITION_X = SLIDE_OFFSET;

        /*
         * ツマミの位置(0.0～1.0）
         */
        public float value
        {
            get
            {
                // Maps local x linearly so the left end gives 1 and the right end gives 0. For
                // example, x = -40 gives 1 - 0/80 = 1, x = 0 gives 0.5, and x = 40 gives 1 - 80/80
                // = 0.
                return 1 - (this.transform.localPosition.x - LEFT_SLIDE_LOCAL_POSITION_X)
                         / (RIGHT_SLIDE_LOCAL_POSITION_X - LEFT_SLIDE_LOCAL_POSITION_X);
            }
        }

        /*
         * スライド状態
         */
        public State state
        {
            get
            {
                // Ends are found by exact equality with -40 or 40, so a knob a fraction short of
                // an end reports ELSE.
                Vector3 localPosition = this.transform.localPosition;

                // 左端
                if (localPosition.x == LEFT_SLIDE_LOCAL_POSITION_X)
                {
                    return State.LEFT;
                }

                // 右端
                if (this.transform.localPosition.x == RIGHT_SLIDE_LOCAL_POSITION_X)
                {
                    return State.RIHGT;
                }

                return State.ELSE;
            }
            // Only LEFT and RIHGT move the knob; assigning ELSE leaves it where it is. The move is
            // instant, with no tween.
            set
            {
                // 左端
                if (value == State.LEFT)
                {
                    this.transform.SetLocalPosX(LEFT_SLIDE_LOCAL_POSITION_X);
                }

                // 右端
                if (value == State.RIHGT)
                {
                    this.transform.SetLocalPosX(RIGHT_SLIDE_LOCAL_POSITION_X);
                }
            }
        }

        /*
         * スライド状態
         */
        public bool isSliding
        {
            // True while the position tween component is enabled. The drag and pointer-up handlers
            // here, and the parent's tap handler, check it to ignore input mid-slide.
            get { return this.tweenController.tweenPosition.enabled; }
        }

        /*
         * アニメーションさせる
         **/
        private void slide(State state)
        {
            // Keeps the current y and z and tweens only x to the chosen end over SLIDE_DURATION
            // with an ease-in curve, played once. Passing ELSE starts no tween.
            if (state == State.LEFT)
            {
                Debug.Log("左にスライドします");
                var to = this.transform.localPosition;
                to.x = LEFT_SLIDE_LOCAL_POSITION_X;
                tweenController.TweenPosition(
                        to,
                        SLIDE_DURATION,
                        false,
                        EaseType.easeInQuad,
                        LoopStyle.Once);
            }

            if (state == State.RIHGT)
            {
                Debug.Log("右にスライドします");
                var to = this.transform.localPosition;
                to.x = RIGHT_SLIDE_LOCAL_POSITION_X;
                tweenController.TweenPosition(
                        to,
                        SLIDE_DURATION,
                        false,
                        EaseType.easeInQuad,
                        LoopStyle.Once);
            }
        }

        /*
         * 初期化処理
         */
        private void Start()
        {
            // One trigger component serves both the drag stream and the pointer-up stream below,
            // and both subscriptions end with this GameObject.
            var trigger = this.gameObject.AddComponent<ObservableEventTrigger>();

            // ドラッグされたら座標をセットする
            trigger.OnDragAsObservable()
                .Where(e => !isSliding)
                .Subscribe(e =>
                {
                    // Converts the pointer to world x and shifts it by half the screen width, then
                    // sets the knob's x from that. Local x is then clamped to -40..40 so the knob
                    // cannot leave the track.
                    var rectTransform = this.gameObject.GetComponent<RectTransform>();

                    // ドラッグ位置から、ViewのY座標を(0,0)とした時のX座標を取得
                    var x = e.pressEventCamera
                                .ScreenToWorldPoint(e.position).x
                             - Screen.width / 2.0f;

                    rectTransform.SetPosX(x);

                    rectTransform.SetLocalPosX(Mathf.Clamp(rectTransform.localPosition.x,
                                                           LEFT_SLIDE_LOCAL_POSITION_X,
                                                           RIGHT_SLIDE_LOCAL_POSITION_X));
                })
                .AddTo(this.gameObject);

            // ドラッグ中に指を離した
            trigger.OnPointerUpAsObservable()
                .Where(e => !isSliding)
                .Subscribe(e =>
                {
                    // A release that was not a drag counts as a tap. A release after a drag slides
                    // the knob to whichever end it is nearer to.
                    if (!e.dragging)
                    {
                        // タップされた
                        Debug.Log("ツマミがタップされました。");
                        onTap();
                    }
                    else
                    {
                        // ドラッグ中だった。
                        Debug.Log("ドラッグ中に指を離しました。");
                        // A value below 0.5 means local x is above 0, nearer the right end, so the
                        // knob settles right. For example, x = 25 gives 1 - 65/80 = 0.1875 and
                        // slides right.
                        if (value < 0.5f)
                        {
                            slide(State.RIHGT);
                        }
                        else
                        {
                            slide(State.LEFT);
                        }
                    }
                })
                .AddTo(this.gameObject);
        }

        /*
         * 親からタップされた
         */
        public void onTap()
        {
            // Slides to the end opposite the nearer one. At the right end value is 0, so it slides
            // left; at the left end value is 1, so it slides right. At exactly x = 0 the value is
            // 0.5 and it slides right.
            if (value < 0.5f)
            {
                slide(State.LEFT);
            }
            else
            {
                slide(State.RIHGT);
            }
        }
    }
}
