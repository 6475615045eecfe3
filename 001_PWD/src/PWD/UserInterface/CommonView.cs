/*
 * Visible maps onto the object's own active flag, and both input helpers share one InputLocked
 * check before raising an event.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class CommonView : MonoBehaviour
    {
        private bool GetVisible()
        {
            return this.gameObject.activeSelf;
        }

        private void SetVisible(bool value)
        {
            this.gameObject.SetActive(value);
        }

        /// <summary>
        /// An event with no subscribers is null, so nothing is called; while locked, the event is
        /// dropped rather than queued.
        /// </summary>
        protected void InvokeInputEvent<TS>(System.Action<TS> @event, TS source) where TS : class
        {
            if (this.InputLocked) return;
            @event?.Invoke(source);
        }

        protected void InvokeInputEvent<TS, TP>(System.Action<TS, TP> @event, TS source, TP param) where TS : class
        {
            if (this.InputLocked) return;
            @event?.Invoke(source, param);
        }

        public bool InputLocked { get; set; }

        public bool Visible
        {
            // Reads activeSelf, so a view whose parent is inactive still reports true.
            get { return GetVisible(); }
            set { SetVisible(value); }
        }

        public int DataIndex { get; set; }
    }
}
