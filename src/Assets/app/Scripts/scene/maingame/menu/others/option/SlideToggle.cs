/*
 * Keeps a boolean toggle in step with a draggable thumb. Each frame it checks whether the thumb
 * has reached the left or the right end, and sets value to false or true. Setting value snaps the
 * thumb to that end and raises onChangeValue. The OFF image fades with the thumb's position. A tap
 * on the OFF image that is not part of a drag is passed to the thumb, which slides it to the
 * opposite end.
 */
namespace app.scene.maingame.menu.others.option
{
    using app.data;

    using UnityEngine;
    using UniRx.Triggers;
    using UniRx;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    /*
     * スライドトグル
     */
    public class SlideToggle : Scene.Object
    {
        [SerializeField]
        private Image _on;

        [SerializeField]
        private Image _off;

        [SerializeField]
        private Thumb _thumb;

        /*
         * デフォルト値
         */
        public bool _value = true;

        public System.Action<bool> onChangeValue { get; set; }

        /*
         * スライド値
         */
        public bool value
        {
            get
            {
                return _value;
            }
            // Snaps the thumb to the matching end, then calls onChangeValue, then stores the
            // value. Because _value is stored last, reading value inside the callback still
            // returns the old setting.
            set
            {
                if (value)
                {
                    _thumb.state = Thumb.State.RIHGT;
                }
                else
                {
                    _thumb.state = Thumb.State.LEFT;
                }

                if (onChangeValue != null)
                {
                    onChangeValue(value);
                }

                _value = value;
            }
        }

        /*
         * スタート
         */
        public void Start()
        {
            _off.gameObject.SetActive(true);
            _on.gameObject.SetActive(true);

            // ツマミがOFFの位置まで移動したら、on=false;
            this.UpdateAsObservable()
                .Where(_ => _thumb.state == Thumb.State.LEFT)
                .Where(_ => this.value)
                .Subscribe(_ =>
                {
                    // Fires only when the thumb rests exactly at the left end and the toggle is
                    // still on, so it runs once per change and not every frame.
                    this.value = false;
                }).AddTo(gameObject);

            // ツマミがONの位置まで移動したら、on=true;
            this.UpdateAsObservable()
                .Where(_ => _thumb.state == Thumb.State.RIHGT)
                .Where(_ => !this.value)
                .Subscribe(_ =>
                {
                    // Mirror of the case above: fires once when the thumb rests exactly at the
                    // right end while the toggle is off.
                    this.value = true;
                }).AddTo(gameObject);

            // OFFの表示を薄くする
            this.UpdateAsObservable()
                .Select(_ => _thumb.value)
                .Subscribe(a =>
                {
                    // The thumb value runs from 1 at the left end to 0 at the right end. So the
                    // OFF image is fully opaque when off and invisible when on.
                    var color = _off.color;
                    color.a = a;
                    _off.color = color;
                }).AddTo(gameObject);

            // つまみ以外の領域をタップ
            _off.gameObject.AddComponent<ObservableEventTrigger>()
                .OnPointerUpAsObservable()
                .Where(e => !_thumb.isSliding)
                .Subscribe(e =>
                {
                    // ドラッグ中じゃない
                    if (!e.dragging)
                    {
                        // Guarded by !isSliding, so a tap during a running slide tween is ignored.
                        _thumb.onTap();
                    }
                }).AddTo(gameObject);
        }
    }
}
