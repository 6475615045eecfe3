/*
 * Keeps a pool of item views cloned from a template under a container. SetItems shows the first
 * count views and hides the rest without destroying them. It clones only the views still missing,
 * gives each its index and forwards clicks from clickable items to OnItemClickEvent.
 */
using System;
using System.Collections.Generic;
using PWD.Utils;
using UnityEngine;

namespace PWD.UserInterface
{
    public class UIContainerView : CommonView
    {
        [SerializeField] protected CommonView itemTemplate;
        [SerializeField] protected Transform container;
        [SerializeField] protected bool cleanupOnAwake;

        private readonly List<CommonView> _views = new List<CommonView>();

        public event Action<CommonClickableView> OnItemClickEvent;
        public int ItemsCount { get; private set; }

        private void Awake()
        {
            if (cleanupOnAwake)
            {
                // Clears any children already under the container before the pool is used.
                container.RemoveAllChildren();
            }
            ItemsCount = 0;
        }

        public CommonView GetItem(int index)
        {
            // Indexes the whole pool, so a hidden view past ItemsCount can still be returned.
            if (index < 0 || index >= _views.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return _views[index];
        }

        public void SetItems(int count, Action<CommonView> onNewItemCreate = null)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            for (var i = 0; i < _views.Count; ++i)
            {
                // With five pooled views and count 3, views 0 to 2 stay visible and views 3 and 4
                // are hidden.
                _views[i].Visible = i < count;
            }

            for (var i = _views.Count; i < count; ++i)
            {
                // Views are created only past the pool's current size, and onNewItemCreate runs
                // once per created view, not when a view is reused.
                var view = Instantiate(itemTemplate, container, false);
                view.DataIndex = i;

                var clickableView = view as CommonClickableView;
                if (clickableView != null)
                {
                    clickableView.OnClickEvent += OnItemClickHandler;
                }

                _views.Add(view);

                InvokeInputEvent(onNewItemCreate, view);
            }

            ItemsCount = count;
        }

        private void OnItemClickHandler(CommonClickableView commonView)
        {
            InvokeInputEvent(OnItemClickEvent, commonView);
        }
    }
}
