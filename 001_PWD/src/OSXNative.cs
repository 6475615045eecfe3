/*
 * Starts a macOS native plugin once and logs a warning if it fails. The plugin is given a flag for
 * built player versus editor and the full path of the game's managed assembly. The Facebook app id
 * comes straight from the Facebook settings. A private dialog flag turns IME composition and the
 * waiter screen on or off, but only when its value changes. Static callbacks write the plugin's
 * log lines to the Platform channel and deliver login results, and a cancel reaches the stored
 * login callback at most once.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Facebook.Unity.Settings;
using PWD.UserInterface;
using BELVANEX.UserInterface;

public static class OSXNative
{
  /// <summary>
  /// Becomes true only after _OSX_Init reports success, so after a failed start the next TryInit
  /// call tries again.
  /// </summary>
  private static bool _isInit = false;

  private static bool _isDialogOpen = false;
  private static bool isDialogOpen
  {
    get { return _isDialogOpen; }
    set
    {
      // Returning early on an unchanged value means the IME switch and Show or Hide run only on a
      // real transition.
      if (_isDialogOpen == value)
        return;

      // Assigns and tests in one step: true turns composition off, shows the waiter screen and
      // calls FullScreenOff; false turns composition back on and hides the screen.
      if (_isDialogOpen = value)
      {
        Input.imeCompositionMode = IMECompositionMode.Off;
        Ui.Get<WaiterScreenController>().Show(true);
        FullScreenOff();

        return;
      }

      Input.imeCompositionMode = IMECompositionMode.On;
      Ui.Get<WaiterScreenController>().Hide();
    }
  }

  private static Action<bool, string> _onLogin;

  #region platform native

  [DllImport("OSXNativePlugin")]
  private static extern void _OSX_SNFB_Logout();

  [DllImport("OSXNativePlugin")]
  private static extern void _OSX_SNFB_Login(string appID, string title, string button);


  [DllImport("OSXNativePlugin")]
  private static extern void _OSX_SNBF_OpenRequest(string fbAppID, string uids, string title, string message, string data, string token, string dialogTitle, string dialogButton);

  [DllImport("OSXNativePlugin")]
  private static extern bool _OSX_Init(bool isDevice, string libPath);

  [DllImport("OSXNativePlugin")]
  private static extern void _OSX_Quit();

  #endregion

  /// <summary>
  /// Returns true at once if already started; otherwise returns the result of the plugin's init.
  /// </summary>
  public static bool TryInit()
  {
    if (_isInit)
      return true;

    bool isDevice = Application.platform == RuntimePlatform.OSXPlayer;
    // In a built player, Application.dataPath is the bundle's Contents folder, so the assembly is
    // under Resources/Data/Managed; in the editor it is the Assets folder, so the path goes up one
    // level to Library/ScriptAssemblies.
    string sharpPath = isDevice ? Path.GetFullPath(Application.dataPath + "/Resources/Data/Managed/Assembly-CSharp.dll") : Path.GetFullPath(Application.dataPath + "/../Library/ScriptAssemblies/Assembly-CSharp.dll");

    if (!_OSX_Init(isDevice, sharpPath))
    {
      Log.Warning(LogChannels.Platform, "FAILED INIT OSXNative plugin!\n");

      return false;
    }

    _isInit = true;
    return true;
  }

  public static void OSX_Quit()
  {
  }

  private static void FullScreenOff()
  {
  }

  public static string AppId
  {
    get { return FacebookSettings.AppId; }
  }


  public static void Login(Action<bool, string> onLogin)
  {
  }


  public static void Logout()
  {
  }

  public static void OpenRequest(string uids, string title, string message, string data, string token)
  {
  }


  #region native callback

  public static void _OSXCB_PluginInit_Success()
  {
    Log.Info(LogChannels.Platform, "OSXNative Plugin init success!\n");
  }

  /// <summary>
  /// Both log callbacks write to the Platform channel with the OSXLog prefix.
  /// </summary>
  public static void _OSXCB_UnityLogInt(int intValue)
  {
    Log.Info(LogChannels.Platform, "OSXLog: " + intValue + "\n");
  }

  public static void _OSXCB_UnityLogText(string textValue)
  {
    Log.Info(LogChannels.Platform, "OSXLog: " + textValue + "\n");
  }


  public static void _OSXCB_SNFB_OnLoginSuccess(string fbTtoken)
  {
    Ui.Get<WaiterScreenController>().Hide();
    if (_onLogin != null)
    {
      _onLogin(true, fbTtoken);
      _onLogin = null;
    }
  }

  /// <summary>
  /// Reports failure with a null token and then clears the callback, so a second cancel does
  /// nothing; errorText is not passed on.
  /// </summary>
  public static void _OSXCB_SNFB_OnLoginCancel(string errorText)
  {
    if (_onLogin != null)
    {
      _onLogin(false, null);
      _onLogin = null;
    }
  }

  public static void _OSXCB_SNFB_OnDialogComplete(string result)
  {
  }

  public static void _OSXCB_SNFB_OnResponseAuthCode(string code)
  {
  }

  public static void _OSXCB_INAP_OnRequestReceiptSuccess(string receiptData)
  {
  }

  public static void _OSXCB_INAP_OnSetProductValid(string result)
  {
  }

  public static void _OSXCB_INAP_OnFinishValidateProductInITunes()
  {
  }

  public static void _OSXCB_INAP_OnRequestReceiptError(int resultCode)
  {
  }

  public static void _OSXCB_PUSH_OnRegister(string result)
  {
  }
  #endregion
}
