/*
 * Switches the UIRoot on this object, in the editor too, to constrained-on-mobiles scaling with a
 * 2048 manual height and an 800 to 2048 range. A root already using that style is left untouched,
 * so its other values are kept.
 */
namespace PWD.UserInterface
{
    using UnityEngine;

    [ExecuteInEditMode]
    public class RootPlatformAdjustment : MonoBehaviour
    {
        public const int ManualHeight = 2048;
        public const int MinimumHeight = 800;
        public const int MaximumHeight = 2048;

        protected void Awake()
        {
            var root = GetComponent<UIRoot>();
            if (root == null)
                return;

            if (root.scalingStyle == UIRoot.Scaling.ConstrainedOnMobiles)
                return;

            root.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
            root.manualHeight = ManualHeight;
            root.minimumHeight = MinimumHeight;
            root.maximumHeight = MaximumHeight;
        }
    }
}
