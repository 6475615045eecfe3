/*
 * Tints the view with an FxColor for the controller's life: added on init, removed on dispose if
 * not yet disposed and the view still exists.
 */
using UnityEngine;

namespace PWD
{
    public class ColorFxController : FxController
    {
        public FxColor color;

        protected override void OnInit()
        {
            View.AddFxColor(color);
        }

        protected override void OnDispose(bool disposed)
        {
            if (!disposed && View != null)
            {
                View.RemoveFxColor(color);
            }
        }
    }
}
