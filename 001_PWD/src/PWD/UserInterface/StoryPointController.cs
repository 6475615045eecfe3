/*
 * Story map point view that resets its icon sprite after the base update and redraws it. The
 * redraw is deferred to the end of the frame when the object is active and done at once otherwise;
 * either way the zoom scaling is reapplied afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PWD.UserInterface
{
    public class StoryPointController : PointWithLevelView
    {
        [SerializeField]
        private UIAtlasedSprite _sprite;




        public override void UpdatePointState(MapPointInfo info, MapPointState state)
        {
            base.UpdatePointState(info, state);
            if (info == null || state == null) return;
            StoryPointState storyState = state as StoryPointState;
            // States that are not StoryPointState leave the icon untouched.
            if (storyState == null) return;

            _sprite.SetSpriteName("sPVE_icon");
            _sprite.MarkAsChanged();

            if (gameObject.activeInHierarchy)
            {
                this.StartCoroutine(RedrawIcon());
            }
            else
            {
                _sprite.ForceRedrawAndSnap();
                RezoomAfterSnap();
            }
        }

        private IEnumerator RedrawIcon()
        {
            yield return new WaitForEndOfFrame();
            _sprite.ForceRedrawAndSnap();
            RezoomAfterSnap();
        }
    }
}
