/*
 * Shows a scrollable list of mailbox messages under one tab. Add instantiates a prefab under the
 * table and tracks its MailboxMessage component in _messages. Remove, RemoveAll and SetSelected
 * all act on that same list. Reposition re-lays out the table and resets the scroll view, and
 * FocusOn scrolls the panel to a given item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class MailboxTab : MonoBehaviour
    {
        [SerializeField]
        private UILabel _title;

        [SerializeField]
        private UIScrollView _scroll;

        [SerializeField]
        private UITable _table;

        private readonly List<MailboxMessage> _messages = new List<MailboxMessage>();

        public Mailbox.MailTab Tab { get; private set; }

        public IEnumerable<MailboxMessage> Messages
        {
            get
            {
                // A destroyed Unity object compares equal to null, so this drops messages
                // destroyed elsewhere. The returned array is a copy, so callers can keep iterating
                // while Remove changes _messages.
                _messages.RemoveAll(m => m == null);
                return _messages.ToArray();
            }
        }

        public void SetTitleKey(string key)
        {
            _title.text = TextManager.ParseAndFormat(key);
        }

        public void SetTab(Mailbox.MailTab tab)
        {
            Tab = tab;
        }

        public MailboxMessage Add(GameObject prefab)
        {
            var go = NGUITools.AddChild(_table.gameObject, prefab);
            go.SetActive(true);
            var message = go.GetComponent<MailboxMessage>();
            _messages.Add(message);
            return message;
        }

        public void Remove(MailboxMessage message)
        {
            _messages.Remove(message);
            // Destroy only takes effect at the end of the frame. Unparenting first keeps the dying
            // object out of the table's children when Reposition runs on the next line.
            message.transform.parent = null;
            Destroy(message.gameObject);
            Reposition();
        }

        /// <summary>
        /// Unlike Remove, this does not call Reposition, so the caller must do it if the table
        /// should re-layout.
        /// </summary>
        public void RemoveAll()
        {
            foreach (var message in _messages.Where(m => m != null))
            {
                message.transform.parent = null;
                Destroy(message.gameObject);
            }

            _messages.Clear();
        }

        public void Reposition()
        {
            _table.Reposition();
            _scroll.ResetPosition();
        }

        public void SetSelected(MailboxMessage selected)
        {
            foreach (var message in Messages)
            {
                message.Selected = message == selected;
            }
        }

        public int CalculateNewCount()
        {
            return Messages.Count(m => m.MarkedAsNew);
        }

        public void FocusOn(Transform target, bool instant)
        {
            Transform panelTransform = _scroll.panel.transform;
            // This is the target's position in the panel's local space, so offset.y is how far it
            // sits above or below the panel origin.
            Vector3 offset = panelTransform.InverseTransformPoint(target.position);
            // Shifting the panel down by offset.y brings the target's height to the panel origin.
            // For example, a target at y = 120 in panel space moves the panel by −120.
            Vector3 position = panelTransform.localPosition - new Vector3(0f, offset.y, 0f);

            if (instant)
            {
                panelTransform.localPosition = position;
                // Clamps the jump back inside the content bounds, so items near the ends cannot
                // leave empty space.
                _scroll.RestrictWithinBounds(true);
            }
            else
            {
                SpringPanel.Begin(_scroll.panel.gameObject, position, 8f);
            }
        }
    }
}
