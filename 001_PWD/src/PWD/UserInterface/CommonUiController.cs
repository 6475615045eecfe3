/*
 * Creates the shared interface pieces (a notification alert, a windows background and a touch
 * mark) from their prefab paths and leaves each one hidden until something shows it.
 * CreateExternalSubordinate lets other code instantiate further prefabs through the same creation
 * call and returns the new object.
 */
using UnityEngine;
using Code.UI;

namespace PWD.UserInterface
{
    public class CommonUiController : UIController
    {
        public WindowsBackground WindowBg;
        public NotificationAlert Notification;
        public ForceTouchMark TouchMark;

        public override void CreateSubordinates()
        {
            Notification = CreateSubordinate<CommonUiController, NotificationAlert>("Common/Notification");
            Notification.Disable();

            WindowBg = CreateSubordinate<CommonUiController, WindowsBackground>("WindowsBackground");
            WindowBg.SetActive(false);

            TouchMark = CreateSubordinate<CommonUiController, ForceTouchMark>("Common/ForceTouchMark");
            TouchMark.Disable();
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
