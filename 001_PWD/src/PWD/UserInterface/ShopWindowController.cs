/*
 * Shop window that shows either the event frame or the main frame. The event frame is used only
 * when the context asks for the event panel and that frame is assigned. In every other case the
 * main frame is shown. Hide turns both frames off before disabling the window.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ShopWindowController : Window<ShopWindowContext>
    {
        [SerializeField]
        protected ShopMainFrameController mainFrame;

        [SerializeField]
        protected EventShopController eventFrame;

        public override void Show(ShopWindowContext context)
        {
            Enable();

            // With no event frame assigned, an event-panel request falls back to the main frame.
            bool eventPanel = context.State == ShopPanelState.EventPanel && eventFrame != null;
            if (eventFrame != null)
            {
                eventFrame.gameObject.SetActive(eventPanel);
            }

            mainFrame.SetActive(!eventPanel);
            if (eventPanel)
            {
                // Open is called only after the frame has been activated on the line above.
                eventFrame.Open();
            }
        }

        public override void Hide(bool overlap)
        {
            mainFrame.SetActive(false);
            if (eventFrame != null)
            {
                eventFrame.gameObject.SetActive(false);
            }

            Disable();
        }

        public void OnCloseClick()
        {
            // Closing goes through Ui with this window's context rather than calling Hide
            // directly.
            Ui.CloseWindowContext(Context);
        }
    }
}
