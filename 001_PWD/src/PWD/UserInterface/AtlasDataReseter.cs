/*
 * A component with no members, so attaching it adds no behaviour.
 */
using PWD.UserInterface;
using UnityEngine;

namespace PWD.UserInterface
{
    public class AtlasDataReseter : MonoBehaviour
    {
    }
}
