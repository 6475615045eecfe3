/*
 * GraphicsSettings creates one AndroidGraphics in its static constructor and passes IsHQ, Init and
 * Update on to it. The target frame rate follows Options.IsHighQuality: 60 when it is true,
 * otherwise 30.
 */
using UnityEngine;

namespace Settings
{
  public interface IPlatformGraphics
  {
    bool IsHQ { get; }
	  void Init();
    void Update();
  }

  public class AndroidGraphics : IPlatformGraphics
  {
    public AndroidGraphics()
    {
    }

    public bool IsHQ => Options.IsHighQuality;

    public void Init()
    {
      // Init also stops the app from running in the background. Update only applies the frame rate
      // again, so it picks up later quality changes.
      Application.runInBackground = false;
      Application.targetFrameRate = Options.IsHighQuality ? 60 : 30;
    }

    public void Update()
    {
      Application.targetFrameRate = Options.IsHighQuality ? 60 : 30;
    }

  }

  public static class GraphicsSettings
  {
    private static readonly IPlatformGraphics _platform;

    static GraphicsSettings()
    {
      _platform = new AndroidGraphics();
    }

    public static bool IsHQ => _platform.IsHQ;

    public static void Init()
    {
      _platform.Init();
    }

    public static void Update()
    {
      _platform.Update();
    }

  }
}
