/*
 * Endless horizontal carousel that shows any number of data items with a fixed set of recycled
 * views. Awake sizes the view count from the clip width, clones the template into the grid and
 * centres item 0. Dragging or scrolling moves the grid by a shift kept within one item width. Each
 * time the shift wraps, the first data index moves by a step and every view is refilled through
 * OnFillViewEvent. SetCenteredItem can instead animate through UIRouletteViewAnimation, which
 * feeds positions back through OnUpdateHandler.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace PWD.UserInterface
{
    public class UIRouletteView : CommonView
    {
        [SerializeField] protected UIPanel clippedPanel;
        [SerializeField] protected UIGrid gridView;

        [SerializeField] protected CommonView itemTemplate;

        [SerializeField] protected float rotationSpeed;
        [SerializeField] protected float rotationTime;

        private int _viewsCount;
        private int _dataCount;
        /// <summary>
        /// Number of item slots left of the centred one; GetCenteredItem and FindFirstItem offset
        /// by it.
        /// </summary>
        private int _leftItems;
        private float _containerOrigin;

        private float _itemWidth;
        private float _centerOffset;

        /// <summary>
        /// _dataFirst is the data index shown in the first view, and _positionShift is the grid
        /// offset within one item width.
        /// </summary>
        private int _dataFirst;
        private float _positionShift;

        private UIRouletteViewAnimation _animation;
        private readonly List<CommonView> _views = new List<CommonView>();

        public event Action<CommonView> OnFillViewEvent;
        public event Action<CommonClickableView> OnItemClickEvent;
        public event Action OnRotationCompleteEvent;

        public bool IsRotating { get { return !_animation.IsDone; } }

        private void Awake()
        {
            _animation = new UIRouletteViewAnimation();
            _animation.OnUpdateEvent += OnUpdateHandler;

            CalcRequiredCounts();
            InstantiateItems();
            Reset();
        }

        private void Update()
        {
            if (_animation.IsDone)
            {
                return;
            }

            // Steps with scaled Time.deltaTime. OnRotationCompleteEvent fires only on the frame a
            // step finishes, so ending the animation through SkipRotation or Reset doesn't raise
            // it.
            _animation.Step(Time.deltaTime);
            if (_animation.IsDone && OnRotationCompleteEvent != null)
            {
                OnRotationCompleteEvent();
            }
        }

        public void Reset()
        {
            // Stops without jumping to the animation's end, then recentres item 0 at once; with no
            // data set, the grid stays where it was.
            _animation.Stop();
            SetCenteredItem(0);
        }

        public void Drag(Vector2 delta)
        {
            if (_dataCount == 0)
            {
                return;
            }

            // Input is ignored while a rotation runs, so the animation alone drives the position.
            if (!_animation.IsDone)
            {
                return;
            }

            ChangePosition(delta.x);
        }

        public void Scroll(float delta)
        {
            if (_dataCount == 0)
            {
                return;
            }

            if (!_animation.IsDone)
            {
                return;
            }

            // A scroll delta of 1 moves the grid by one full item width.
            ChangePosition(delta * _itemWidth);
        }

        public void SetItemsCount(int value)
        {
            // Count must be at least 1; setting it snaps back to item 0 without animation.
            if (value < 1)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            _dataCount = value;
            SetCenteredItem(0);
        }

        public int GetCenteredItem()
        {
            // With 2 left items, 5 data items and _dataFirst 3, the result is (3 + 2) % 5 = 0.
            return _dataCount == 0 ? 0 : (_dataFirst + _leftItems) % _dataCount;
        }

        public void SetCenteredItem(int index, bool animate = false)
        {
            if (_dataCount == 0)
            {
                return;
            }
            var dataFirst = FindFirstItem(index);
            // The direct path sets the data index and shift at once and refills the views. The
            // animated path only starts the animation, which then reports each frame through
            // OnUpdateHandler.
            if (!animate)
            {
                SetDataFirst(dataFirst);
                _positionShift = _centerOffset;
                SetGridPosition(_positionShift);
                FillViews(_dataCount, _dataFirst);
            }
            else
            {
                var animParams = new UIRouletteViewAnimation.AnimationParams
                {
                    averageSpeed = rotationSpeed,
                    time = rotationTime,
                    shiftStart = _positionShift,
                    shiftEnd = _centerOffset,
                    shiftMax = _itemWidth,
                    dataStart = _dataFirst,
                    dataEnd = dataFirst,
                    dataCount = _dataCount
                };
                _animation.Start(animParams);
            }
        }

        public void SkipRotation()
        {
            if (_animation.IsDone)
            {
                return;
            }

            _animation.Skip();
        }

        public void ForceRedraw()
        {
            FillViews(_dataCount, _dataFirst);
        }

        private int FindFirstItem(int centerIndex)
        {
            // The first view shows the item _leftItems before the centre, wrapped into range: with
            // 2 left items and 5 data items, centre 0 gives -2 and then 3.
            var first = centerIndex - _leftItems;
            if (first >= 0)
            {
                return first;
            }

            while (first < 0)
            {
                first += _dataCount;
            }
            return first;
        }

        private void CalcRequiredCounts()
        {
            // Example: clip width 450 and cell width 100 give 6 views, origin 275, 2 left items
            // and a centre offset of 75; the extra view covers the partly visible item while the
            // grid moves.
            _itemWidth = gridView.cellWidth;
            _viewsCount = Mathf.CeilToInt(clippedPanel.baseClipRegion.z / _itemWidth) + 1;
            _containerOrigin = (clippedPanel.baseClipRegion.z + _itemWidth) / 2;
            _leftItems = Mathf.CeilToInt(_containerOrigin / _itemWidth) - 1;
            _centerOffset = _containerOrigin - _leftItems * _itemWidth;
        }

        private void InstantiateItems()
        {
            for (var i = 0; i < _viewsCount; ++i)
            {
                var view = Instantiate(itemTemplate, gridView.transform, false);
                // Every clone gets a UIDragRouletteView pointing back here, so a drag or scroll on
                // any item moves the whole roulette; clickable clones also forward clicks to
                // OnItemClickEvent.
                var dragView = view.gameObject.AddMissingComponent<UIDragRouletteView>();
                dragView.rouletteView = this;

                var clickableView = view as CommonClickableView;
                if (clickableView != null)
                {
                    clickableView.OnClickEvent += OnItemClickHandler;
                }

                _views.Add(view);
            }
        }

        private void OnItemClickHandler(CommonClickableView commonView)
        {
            InvokeInputEvent(OnItemClickEvent, commonView);
        }

        private void ChangePosition(float delta)
        {
            // Views are refilled only when the shift wrapped past an item; smaller moves just
            // slide the grid.
            var dataChange = ChangePositionShift(delta);
            SetGridPosition(_positionShift);

            if (dataChange == 0)
            {
                return;
            }

            ChangeDataFirst(dataChange);
            FillViews(_dataCount, _dataFirst);
        }

        private int ChangePositionShift(float delta)
        {
            _positionShift += delta;

            int dataDelta;
            _positionShift = NormalizePositionShift(_positionShift, out dataDelta);
            return dataDelta;
        }

        private float NormalizePositionShift(float value, out int dataDelta)
        {
            var result = value;
            dataDelta = 0;

            // Brings the shift into [0, item width) and counts the wraps. With width 100, 75 + 60
            // = 135 becomes 35 with dataDelta -1, and 75 - 95 = -20 becomes 80 with dataDelta +1,
            // so dragging right brings earlier data items in.
            if (result < 0)
            {
                while (result < 0)
                {
                    result += _itemWidth;
                    dataDelta += 1;
                }
            }
            else if (result >= _itemWidth)
            {
                while (result >= _itemWidth)
                {
                    result -= _itemWidth;
                    dataDelta -= 1;
                }
            }

            return result;
        }

        private void SetDataFirst(int value)
        {
            _dataFirst = NormalizeDataFirst(value, _dataCount);
        }

        private void ChangeDataFirst(int delta)
        {
            _dataFirst = NormalizeDataFirst(_dataFirst + delta, _dataCount);
        }

        private static int NormalizeDataFirst(int value, int count)
        {
            var result = value;
            // Wraps a data index into [0, count); callers reach it only with a positive count.
            if (result < 0)
            {
                while (result < 0)
                {
                    result += count;
                }
            }
            else if (result >= count)
            {
                result %= count;
            }

            return result;
        }

        private void SetGridPosition(float positionShift)
        {
            // The grid sits left by _containerOrigin and moves right by the shift: with origin 275
            // and shift 75 its x is -200.
            gridView.transform.localPosition = new Vector3(positionShift - _containerOrigin, 0, 0);
        }

        private void FillViews(int dataCount, int dataFirst)
        {
            // Without a subscriber nothing is refilled, so views keep their old DataIndex.
            if (OnFillViewEvent == null)
            {
                return;
            }
            var lenght = _views.Count;
            for (var i = 0; i < lenght; ++i)
            {
                // Each view shows the next data index, wrapping at dataCount. With 6 views, 5
                // items and first 3, the views show 3, 4, 0, 1, 2, 3, so an item repeats when
                // there are fewer items than views.
                var dataIndex = dataFirst + i;
                if (dataIndex >= dataCount)
                {
                    dataIndex %= dataCount;
                }

                var item = _views[i];
                item.DataIndex = dataIndex;
                OnFillViewEvent(item);
            }
        }

        private void OnUpdateHandler(int newDataFirst, float newPositionShift)
        {
            _positionShift = newPositionShift;
            SetGridPosition(_positionShift);
            // The position is applied every animation frame, but views are refilled only when the
            // first data index changes.
            if (_dataFirst == newDataFirst)
            {
                return;
            }
            SetDataFirst(newDataFirst);
            FillViews(_dataCount, _dataFirst);
        }
    }
}
