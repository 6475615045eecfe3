/*
 * Declares FxColor and FxStickTypes, both marked Serializable so fields of these types can be
 * serialized, with None at 0 in each.
 */
namespace PWD
{
  [System.Serializable]
  public enum FxColor
  {
    None,
    Invisible,
    Burning,
    Frozen,
    Poisoning,
    Night,
  }

  [System.Serializable]
  public enum FxStickTypes
  {
    None,
    StickRotationIdentity,
    StickRotationParent,
    RotationParent,
    RotationIdentity,
  }
}
