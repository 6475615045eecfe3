/*
 * A ScriptableObject asset, made from the Settings/3rdParty menu, holding separate app id and key
 * strings for Android and iOS.
 */
using UnityEngine;

namespace ThirdParty
{
    [CreateAssetMenu(fileName = "3rdPartySettings", menuName = "Settings/3rdParty")]
    public class ThirdPartySettings : ScriptableObject
    {
        [SerializeField] public string afAppIdAndroid;
        [SerializeField] public string afKeyAndroid;
        [SerializeField] public string afAppIdIos;
        [SerializeField] public string afKeyIos;
    }
}
