using UnityEngine;

namespace PWD.UserInterface
{
  public class LocationView : MonoBehaviour
  {
    [SerializeField]
    private UIAtlasedSprite _locationIcon;

    public void Init(string location)
    {
      if (!((UnityEngine.Object) this._locationIcon != (UnityEngine.Object) null))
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
