/*
 * Shows a location icon named after the lower-cased location string and hides it for an empty
 * value or "N/A"; with no sprite assigned, it does nothing.
 */
using UnityEngine;

namespace PWD.UserInterface
{
  public class LocationView : MonoBehaviour
  {
    [SerializeField]
    private UIAtlasedSprite _locationIcon;

    public void Init(string location)
    {
      if (!(this._locationIcon != null))
        return;
      if (!string.IsNullOrEmpty(location) && location != "N/A")
      {
        this._locationIcon.SetSpriteName(location.ToLower());
        this._locationIcon.gameObject.SetActive(true);
      }
      else
        this._locationIcon.gameObject.SetActive(false);
    }
  }
}
