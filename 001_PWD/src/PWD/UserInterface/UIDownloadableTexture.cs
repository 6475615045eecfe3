/*
 * Shows a texture fetched from a TextureCache by URL, and the loading texture while none is
 * loaded. A cache must be given through SetTextureCache for anything to load. While enabled, the
 * view stays subscribed to its current URL and touches it every frame; OnDisable unsubscribes and
 * puts the loading texture back.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class UIDownloadableTexture : CommonView
    {
        [SerializeField] protected UITexture targetTexture;
        [SerializeField] protected Texture2D loadingTexture;

        private TextureCache _cache;
        private string _url;

        private void Awake()
        {
            _url = string.Empty;
            targetTexture.mainTexture = loadingTexture;
        }

        private void OnEnable()
        {
            if (_cache == null)
                return;

            _cache.Subscribe(_url, OnCacheLoadHandler, OnCacheUnloadHandler);
        }

        private void OnDisable()
        {
            if (_cache == null)
                return;

            _cache.UnSubscribe(_url, OnCacheLoadHandler, OnCacheUnloadHandler);
            targetTexture.mainTexture = loadingTexture;
        }

        void Update()
        {
            if (_cache == null)
                return;
            _cache.Touch(_url);
        }

        public void SetTextureCache(TextureCache cache)
        {
            _cache = cache;
        }

        public void SetPicture(string url)
        {
            // A repeat of the current URL does nothing; null doesn't match and is turned into an
            // empty string below.
            if(_url.Equals(url, StringComparison.Ordinal))
                return;

            if (url == null)
                url = string.Empty;

            if (_cache != null)
            {
                _cache.UnSubscribe(_url, OnCacheLoadHandler, OnCacheUnloadHandler);
                _cache.Subscribe(url, OnCacheLoadHandler, OnCacheUnloadHandler);
            }

            // An empty URL shows the loading texture at once; for any other URL the old picture
            // stays until the cache's load or unload callback fires.
            if (string.IsNullOrEmpty(url))
            {
                targetTexture.mainTexture = loadingTexture;
            }

            _url = url;
        }

        private void OnCacheUnloadHandler()
        {
            targetTexture.mainTexture = loadingTexture;
        }

        private void OnCacheLoadHandler(Texture2D texture)
        {
            targetTexture.mainTexture = texture;
        }
    }
}
