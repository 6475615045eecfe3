using PWD.Code.UI;
using UnityEngine;
using Code.UI;

namespace PWD.UserInterface
{
    public class CommonUiController : UIController
    {
        public WindowsBackground WindowBg;
        public NotificationAlert Notification;

        public override void CreateSubordinates()
        {
            Notification = CreateSubordinate<CommonUiController, NotificationAlert>("Common/Notification");
            Notification.Disable();

            WindowBg = CreateSubordinate<CommonUiController, WindowsBackground>("WindowsBackground");
            WindowBg.SetActive(false);
        }

        public GameObject CreateExternalSubordinate(string prefName)
        {
            return CreateSubordinate(prefName);
        }

        public override void Reset()
        {
        }
    }
}
