/*
 * Keeps at most one arrow instance per highlighted object. Focus adds a child arrow at the
 * object's position, Unfocus destroys that arrow, and DropAll destroys every arrow.
 */
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;


namespace PWD.UserInterface
{
    public class HighlightArrow : UIControllerSubordinate<WorldmapUIController>
    {
        [SerializeField] private GameObject _arrowPrefab;

        private readonly Dictionary<GameObject, GameObject> _cache = new Dictionary<GameObject, GameObject>();


        public void Focus(GameObject go)
        {
            if (_cache.ContainsKey(go))
                return;

            GameObject arrow = NGUITools.AddChild(go, _arrowPrefab);
            arrow.transform.position = go.transform.position;
            arrow.SetActive(true);

            _cache.Add(go, arrow);
        }

        public void Unfocus(GameObject go)
        {
            if (!_cache.ContainsKey(go))
                return;

            Destroy(_cache[go]);
            _cache.Remove(go);
        }

        public void DropAll()
        {
            // Destroy is deferred to the end of the frame, so the dictionary is not changed while
            // it is being iterated; Clear then empties it.
            foreach (var arrow in _cache.Values)
                Destroy(arrow);
            _cache.Clear();
        }
    }
}
