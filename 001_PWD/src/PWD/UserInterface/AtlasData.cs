/*
 * Stores a serialized list of name and sprite pairs as an asset. OnEnable rebuilds a name lookup
 * from the list, the indexer reads from that lookup, and enumeration yields the names in list
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
    [CreateAssetMenu]
    public class AtlasData : ScriptableObject, IEnumerable<string>
    {
        [SerializeField]
        private List<SpriteData> _data = new List<SpriteData>();

        private Dictionary<string, Sprite> _cache = new Dictionary<string, Sprite>();
        
        private void OnEnable()
        {
            _cache.Clear();

            foreach (var data in _data)
            {
                // Duplicate names keep the first entry for lookup, though enumeration still yields
                // every one.
                if (!_cache.ContainsKey(data.Name))
                    _cache.Add(data.Name, data.SpriteRef);
            }
        }

        public Sprite this[string index]
        {
            get
            {
                Sprite sprite = null;
                // An unknown name leaves sprite null, so the indexer returns null instead of
                // throwing.
                _cache.TryGetValue(index, out sprite);
                return sprite;
            }
        }

        public IEnumerator<string> GetEnumerator()
        {
            foreach (var data in _data)
                yield return data.Name;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        [System.Serializable]
        protected class SpriteData
        {
            public string Name;
            public Sprite SpriteRef;
        }
    }
}
