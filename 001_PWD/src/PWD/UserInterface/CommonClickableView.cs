/*
 * Base view that relays the OnClick message it receives to OnClickEvent, passing itself as the
 * sender.
 */
using System;

namespace PWD.UserInterface
{
    public class CommonClickableView : CommonView
    {
        public event Action<CommonClickableView> OnClickEvent;

        private void OnClick()
        {
            InvokeInputEvent(OnClickEvent, this);
        }
    }
}
