using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SocketItemView : MonoBehaviour
    {
    }
}
