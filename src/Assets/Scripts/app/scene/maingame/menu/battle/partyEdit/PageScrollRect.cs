/*
 * Snaps a ScrollRect's content to whole pages. A shared ReactiveProperty holds the page index, and
 * changePage turns it into a target x in m_Move. Update eases the content toward that target
 * whenever no drag is in progress. OnEndDrag picks the nearest page and writes it back to the
 * property, so buttons and drags take the same changePage path. Call setup before any drag ends,
 * because OnEndDrag reads the property.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 横向きページスクロール
/// 
/// 条件
/// ・本スクロールにしたいアイテムは水平横並び
/// ・本スクロールにしたいアイテムは全て同サイズ
/// 
/// </summary>
public class PageScrollRect : ScrollRect
{

    private Vector2 m_Move = Vector2.zero;
    private float pageWidth;
    public int prevPageIndex;
    private bool isDrag;
    private int maxPageIndex;
    private ReactiveProperty<int> pageIndexProperty;

    public int currentPageIndex { get; private set; }

    // ページが変わった時
    public System.Action onPageChangedAction;

    protected override void Awake()
    {
        base.Awake();
        pageWidth = 550.0f;

        m_Move = content.anchoredPosition;
    }

    public void setup(float pageWidth, ReactiveProperty<int> pageIndexProperty, int maxPageIndex)
    {
        this.pageWidth = pageWidth;
        this.maxPageIndex = maxPageIndex;
        this.pageIndexProperty = pageIndexProperty;
        pageIndexProperty.Subscribe(changePage).AddTo(this);
    }

    // ページ番号のページまで動かす (ボタンからもドラッグからも)
    private void changePage(int pageIndex)
    {
        // Page i targets x = -(i*w) - w/2; with w 550, page 2 gives -1375. currentPageIndex starts
        // at 0, so selecting page 0 first raises no page-changed action.
        m_Move.x = -(pageIndex * pageWidth) - (pageWidth / 2);
        if (pageIndex != currentPageIndex)
        {
            prevPageIndex = currentPageIndex;
            currentPageIndex = pageIndex;
            if (onPageChangedAction != null) onPageChangedAction();
        }
    }


    public override void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {

        base.OnEndDrag(eventData);
        // Stopping the inertia velocity leaves the eased move in Update as the only motion.
        StopMovement();

        // ページ計算
        var pageIndex = Mathf.RoundToInt((content.anchoredPosition.x + pageWidth / 2) / pageWidth);
        // pageIndex comes out negative for later pages: x -1375 with w 550 rounds to -2, which
        // matches a property value of 2. When the drag ends on the same page, a last delta.x of at
        // least 5 moves one page in its direction, so delta.x -8 gives -3.
        if (pageIndex == -pageIndexProperty.Value)
        {
            // 前と同じ場合、移動を見て次へ行くか行くか
            if (Mathf.Abs(eventData.delta.x) >= 5)
            {
                pageIndex = pageIndex + (int) Mathf.Sign(eventData.delta.x);
            }
        }
        // 指を離した瞬間に、一番近いページまでをセット。（pageWidthの値が半分移動してたら、次ページみたいな）
        var move = (pageIndex * pageWidth) - (pageWidth / 2);
        m_Move.x = move;

        // The clamp keeps the page within 0..maxPageIndex. The forced notify runs changePage at
        // once, even for an unchanged value, so m_Move.x is recomputed from the clamped page and
        // replaces the value set above.
        pageIndexProperty.SetValueAndForceNotify(Mathf.Clamp(-pageIndex, 0, maxPageIndex));
        isDrag = false;
    }

    public void Update()
    {

        if (isDrag)
        {
            return;
        }

        // スクロールの範囲を抑える
        if (content.anchoredPosition.x > -(pageWidth / 2))
        {
            return;
        }
        
        if (content.anchoredPosition.x < -(content.sizeDelta.x - (pageWidth / 2)))
        {
            return;
        }


        // Each frame closes a quarter of the remaining gap. The checks above skip easing while
        // content x is right of -w/2 or left of -(content width - w/2).
        content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, m_Move, 0.25f);
    }
}
