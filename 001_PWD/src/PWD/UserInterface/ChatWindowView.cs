/*
 * Shows the chat log as a pool of labels cloned from a template inside an NGUI table, and reports
 * exit clicks and non-empty submits as events. Callers set the line count first, then fill lines
 * by index, then call UpdateLineViews to lay out and scroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
    public class ChatWindowView : CommonView
    {
        [SerializeField]
        protected UILabel messageTemplate;

        [SerializeField]
        protected UITable messageTable;

        [SerializeField]
        protected UIScrollView messageScroll;

        [Space]
        [SerializeField]
        protected UIInput messageInput;

        private readonly List<UILabel> _lines = new List<UILabel>();

        public event Action<CommonView> OnExitEvent;
        public event Action<CommonView, string> OnSubmitEvent;

        /// <summary>
        /// Grows the pool but never shrinks it. With 3 labels and a count of 5, all 3 stay active
        /// and 2 are cloned. With 5 labels and a count of 2, labels 2 to 4 are hidden and none are
        /// added, because toAdd is negative and its loop is skipped.
        /// </summary>
        public void SetLinesCount(int count)
        {
            if (count == _lines.Count && (count == 0 || _lines[count - 1].gameObject.activeSelf))
                return;

            for (var i = 0; i < _lines.Count; i++)
            {
                _lines[i].gameObject.SetActive(i < count);
            }

            var toAdd = count - _lines.Count;
            for (var i = 0; i < toAdd; i++)
            {
                var label = Instantiate(messageTemplate, messageTable.transform, false);
                _lines.Add(label);
            }
        }

        public void SetLine(int index, string message)
        {
            // Indexes past the pool are ignored, so SetLinesCount must be called first.
            if (index >= _lines.Count)
                return;

            _lines[index].text = message;
        }

        public void UpdateLineViews(bool forcePosition)
        {
            messageTable.Reposition();

            var panelBounds = NGUIMath.CalculateRelativeWidgetBounds(messageTable.transform);

            // finalClipRegion.w is the panel's visible height. The scroll is reset whenever the
            // laid-out text is shorter than the panel, or when the reset is forced.
            var needsBottom = forcePosition || panelBounds.size.y < messageScroll.panel.finalClipRegion.w;
            if (needsBottom)
                messageScroll.ResetPosition();
        }

        public void ClearInput()
        {
            messageInput.value = string.Empty;
        }

        // ----------------------------------------------------------------------
        public void OnExitClickHandler()
        {
            InvokeInputEvent(OnExitEvent, this);
        }

        public void OnInputSubmitHandler()
        {
            if (string.IsNullOrEmpty(messageInput.value))
                return;

            InvokeInputEvent(OnSubmitEvent, this, messageInput.value);
        }
    }
}
