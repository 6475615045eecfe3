// Stands in for the device's native dialogs (PWD.NativeWindows): each answers at once, as a user pressing the first button would, and calls what the game hands it.
using System;

namespace PWD
{
    public static class NativeWindows
    {
        public static void ShowAlert(string title, string message, string button, Action onClose)
        {
            Log.Warning(LogChannels.UI, "Native alert: {0}: {1}", title, message);
            if (onClose != null)
                onClose();
        }

        public static void ShowYesNo(string title, string message, string yesButton, string noButton, Action<bool> callback)
        {
            Log.Warning(LogChannels.UI, "Native question: {0}: {1}", title, message);
            if (callback != null)
                callback(true);
        }
    }
}
