using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Snapping scroll: the content moves by whole items. Arrows and icons call Move; a drag on the scroll
/// follows the finger and, on release, snaps to the next, previous or same item. The index wraps around
/// the item count. The ScrollRect is disabled while a snap runs, so callers can read it as a busy flag.
/// </summary>
public class ScrollFixedController : MonoBehaviour
{
    /// <summary>
    /// The direction the items travel: Left brings the next (higher) index into view, Right the previous.
    /// </summary>
    public enum Dir
    {
        Left,
        Right,
    }

    public class ScrollUpdatedEventArgs : EventArgs
    {
        public int CurrentIndex { get; private set; }

        /// <summary>
        /// True when a drag moved the scroll, false for Move.
        /// </summary>
        public bool isSwipe { get; private set; }

        public ScrollUpdatedEventArgs(int currentIndex, bool isSwipe)
        {
            CurrentIndex = currentIndex;
            this.isSwipe = isSwipe;
        }
    }

    /// <summary>
    /// The scroll whose content holds one child per item, laid out itemSize apart from x = 0.
    /// </summary>
    [SerializeField]
    private ScrollRect scrollRect;

    /// <summary>
    /// Width of one item.
    /// </summary>
    [SerializeField]
    private float itemSize = 600f;

    /// <summary>
    /// Finger travel (pixels) needed for a drag to step one item.
    /// </summary>
    [SerializeField]
    private float swipeThreshold = 100f;

    /// <summary>
    /// Seconds a snap takes.
    /// </summary>
    [SerializeField]
    private float snapTime = 0.2f;

    public event EventHandler<ScrollUpdatedEventArgs> ScrollUpdated;

    private int currentIndex;

    private bool isDragging;
    private float dragStartX;
    private float dragLastX;
    private float contentStartX;

    private bool isSnapping;
    private bool isSnapSwipe;
    private float snapFromX;
    private float snapToX;
    private float snapElapsed;

    public int CurrentIndex
    {
        get { return currentIndex; }
        set { currentIndex = value; }
    }

    public ScrollRect ScrollRect
    {
        get { return scrollRect; }
    }

    private RectTransform Content
    {
        get { return scrollRect.content; }
    }

    private int ItemCount
    {
        get { return Content.childCount; }
    }

    /// <summary>
    /// Steps count items in the given direction and snaps to the new one.
    /// </summary>
    public void Move(int count, Dir dir)
    {
        if (isSnapping || ItemCount == 0)
        {
            return;
        }

        // The content may have been placed directly, so the index is taken from where it stands.
        currentIndex = IndexAt(Content.localPosition.x);

        int step = dir == Dir.Left ? count : -count;

        Snap(Wrap(currentIndex + step), false);
    }

    /// <summary>
    /// Places the content without a snap; the index follows the item now in view.
    /// </summary>
    public void SetViewPosition(Vector2 position)
    {
        Content.localPosition = new Vector3(position.x, position.y, Content.localPosition.z);

        if (ItemCount > 0)
        {
            currentIndex = IndexAt(position.x);
        }
    }

    private void Update()
    {
        if (isSnapping)
        {
            UpdateSnap();
            return;
        }

        if (!scrollRect.enabled || ItemCount == 0)
        {
            isDragging = false;
            return;
        }

        UpdateDrag();
    }

    private void UpdateDrag()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        Touch touch = Input.GetTouch(0);

        switch (touch.phase)
        {
            case TouchPhase.Began:
                // A popup above closes the raycaster, and then the scroll ignores the finger.
                GraphicRaycaster raycaster = GetComponentInParent<GraphicRaycaster>();
                if (raycaster != null && !raycaster.enabled)
                {
                    return;
                }

                isDragging = true;
                dragStartX = touch.position.x;
                dragLastX = touch.position.x;
                contentStartX = Content.localPosition.x;
                currentIndex = IndexAt(contentStartX);
                break;

            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                if (isDragging)
                {
                    dragLastX = touch.position.x;
                    SetContentX(contentStartX + dragLastX - dragStartX);
                }
                break;

            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                if (isDragging)
                {
                    isDragging = false;

                    float distance = dragLastX - dragStartX;

                    // A drag to the left brings the next item into view.
                    int step = distance <= -swipeThreshold ? 1 : distance >= swipeThreshold ? -1 : 0;

                    Snap(Wrap(currentIndex + step), true);
                }
                break;
        }
    }

    private void Snap(int index, bool isSwipe)
    {
        currentIndex = index;

        isSnapping = true;
        isSnapSwipe = isSwipe;
        snapFromX = Content.localPosition.x;
        snapToX = -itemSize * index - itemSize / 2f;
        snapElapsed = 0f;

        scrollRect.enabled = false;
    }

    private void UpdateSnap()
    {
        snapElapsed += Time.deltaTime;

        float rate = snapTime > 0f ? Mathf.Clamp01(snapElapsed / snapTime) : 1f;

        SetContentX(Mathf.Lerp(snapFromX, snapToX, rate));

        if (rate >= 1f)
        {
            isSnapping = false;

            scrollRect.enabled = true;

            if (ScrollUpdated != null)
            {
                ScrollUpdated(this, new ScrollUpdatedEventArgs(currentIndex, isSnapSwipe));
            }
        }
    }

    /// <summary>
    /// The item in view: the content stands at -itemSize * index, or half an item further when centred.
    /// </summary>
    private int IndexAt(float x)
    {
        return Wrap(Mathf.FloorToInt(-x / itemSize + 0.001f));
    }

    private int Wrap(int index)
    {
        int count = ItemCount;

        return ((index % count) + count) % count;
    }

    private void SetContentX(float x)
    {
        Vector3 position = Content.localPosition;

        Content.localPosition = new Vector3(x, position.y, position.z);
    }
}
