/*
 * Holds the data for a booster purchase confirmation window: the shop item setting, a required
 * confirm callback, and optional cancel, ten-pack and video callbacks plus predicted loot cards.
 * Any optional value that is not passed stays null.
 */
using System;

namespace PWD.UserInterface
{
  public class BoosterShoppingConfirmContext : WindowContext
  {
    public readonly ICardInstance[] PredictedLoot;
    public readonly ShopItemSetting Setting;
    public readonly Action Confirm;
    public readonly Action Cancel;
    public readonly Action ConfirmX10;
    public readonly Action ConfirmVideo;

    public BoosterShoppingConfirmContext(ShopItemSetting setting, Action confirm, Action cancel = null, Action confirmX10 = null, Action confirmVideo = null, ICardInstance[] predictedLoot = null)
    {
      Setting = setting;
      Confirm = confirm;
      Cancel = cancel;
      ConfirmX10 = confirmX10;
      ConfirmVideo = confirmVideo;
      PredictedLoot = predictedLoot;
	    // Every instance shows a tint on layer 6 and disables all cameras while it is open.
	    AnimOptions = new WindowAnomationOptions() { ShowTint = true, TintLayer = 6, DisableAllCameras = true };
    }
  }
}
