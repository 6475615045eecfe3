/*
 * A text-only map point: both state updates and default click handling do nothing, though a
 * CustomAction set on it still runs through the base ClickEvent.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class TextPointController : WorldMapPointController
    {
        public override void UpdatePointState(MapPointInfo info, MapPointState state)
        {
        }

        protected override void  ProcessClick()
        {
        }
    }
}
