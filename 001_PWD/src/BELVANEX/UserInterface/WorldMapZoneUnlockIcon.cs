using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class WorldMapZoneUnlockIcon : MonoBehaviour
    {
    }
}
