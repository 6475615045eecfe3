/*
 * Forwards IncreseState to the RollLootView assigned to Target.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class IncreaseStateProxy : MonoBehaviour
    {
        public RollLootView Target;

        public void IncreseState()
        {
            Target.IncreseState();
        }
    }
}
