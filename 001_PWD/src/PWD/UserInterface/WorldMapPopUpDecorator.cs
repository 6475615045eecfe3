/*
 * Passes every IWorldMapPopUp call to a fixed set of pop-ups, so callers can treat them as one;
 * each pop-up decides for itself whether a point concerns it. GetPopUp returns the first pop-up of
 * a given type, or the default value when there is none. CheckOpened steps all the pop-ups' checks
 * together, and Enabled is true when any pop-up is enabled.
 */
using System.Collections;
using System.Linq;

namespace PWD.UserInterface
{
    public class WorldMapPopUpDecorator : IWorldMapPopUp
    {
        private readonly IWorldMapPopUp[] _popUps;

        public WorldMapPopUpDecorator(IWorldMapPopUp[] popUps)
        {
            _popUps = popUps;
        }

        public T GetPopUp<T>() where T : IWorldMapPopUp
        {
            return _popUps.OfType<T>().FirstOrDefault();
        }

        public void Show(object point)
        {
            foreach (var popUp in _popUps)
            {
                popUp.Show(point);
            }
        }

        public void Hide()
        {
            foreach (var popUp in _popUps)
            {
                popUp.Hide();
            }
        }

        public void HideForPoint(object point)
        {
            foreach (var popUp in _popUps)
            {
                popUp.HideForPoint(point);
            }
        }

        public IEnumerator CheckOpened()
        {
            var checks = _popUps.Select(p => p.CheckOpened()).ToList();
            // Each frame steps the checks in order; All stops at the first one that has finished,
            // so the combined check ends as soon as any one check ends.
            while (checks.All(c => c.MoveNext()))
            {
                yield return null;
            }
        }

        public void Disable()
        {
            foreach (var popUp in _popUps)
            {
                popUp.Disable();
            }
        }

        public bool Enabled
        {
            get { return _popUps.Any(p => p.Enabled); }
        }
    }
}
