/*
 * Reads raw screen touches, at most once per frame, and exposes them as Drag records. Each record
 * carries the start position, the current position and that position as a 0..1 ratio of the
 * screen. Both public getters call update, which does nothing when Time.frameCount has not
 * changed, so reads within one frame return the same list. Start positions carry over between
 * frames by finger id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// uGUIのイベントを通さずに、画面のタッチをそのまま読み取る入力。
/// 指ごとにタッチ開始位置と現在位置を持つ。
/// </summary>
public class DirectInput
{
    /// <summary>
    /// 指一本分のドラッグ
    /// </summary>
    public class Drag
    {
        // タッチ開始時のスクリーン座標
        public Vector2 begin;
        // 現在のスクリーン座標
        public Vector2 pos;
        // 現在のスクリーン座標(レイキャスト用)
        public Vector3 raw;
        // 現在の位置(画面に対する比率 0～1)
        public Vector2 point;
    }

    private static DirectInput _instance;
    public static DirectInput instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DirectInput();
            }
            return _instance;
        }
    }

    /// <summary>
    /// タッチ位置からレイを飛ばすカメラ(メインカメラ)
    /// </summary>
    public Camera targetCamera
    {
        get { return Camera.main; }
    }

    /// <summary>
    /// -1 never matches Time.frameCount, so the first read always refreshes.
    /// </summary>
    private int _frameCount = -1;
    private List<Drag> _drag = new List<Drag>();
    /// <summary>
    /// Maps finger id to start position from the last update. It is rebuilt each time, so fingers
    /// that were lifted drop out.
    /// </summary>
    private Dictionary<int, Vector2> _begins = new Dictionary<int, Vector2>();

    /// <summary>
    /// 画面に触れている指の数
    /// </summary>
    public int touchCount
    {
        get
        {
            update();
            return _drag.Count;
        }
    }

    /// <summary>
    /// 画面に触れている指ごとのドラッグ
    /// </summary>
    public List<Drag> drag
    {
        get
        {
            update();
            return _drag;
        }
    }

    // フレームごとに一度だけタッチを読み直す
    private void update()
    {
        if (_frameCount == Time.frameCount)
        {
            return;
        }
        _frameCount = Time.frameCount;

        var touches = Input.touches;
        var drags = new List<Drag>();
        var begins = new Dictionary<int, Vector2>();

        foreach (var touch in touches)
        {
            // 開始位置はタッチが始まった時の位置(見逃していたら初めて見た時の位置)
            Vector2 begin;
            // A finger first seen mid-drag, with its Began phase missed, takes its current
            // position as the start.
            if (touch.phase == TouchPhase.Began || !_begins.TryGetValue(touch.fingerId, out begin))
            {
                begin = touch.position;
            }
            begins[touch.fingerId] = begin;

            // pos and raw hold the same position. point divides by the screen size; for example,
            // (540, 960) on a 1080x1920 screen gives (0.5, 0.5).
            drags.Add(new Drag
            {
                begin = begin,
                pos = touch.position,
                raw = touch.position,
                point = new Vector2(touch.position.x / Screen.width, touch.position.y / Screen.height),
            });
        }

        // The list is replaced rather than cleared, so a list a caller got in an earlier frame
        // keeps its old contents.
        _drag = drags;
        _begins = begins;
    }
}
