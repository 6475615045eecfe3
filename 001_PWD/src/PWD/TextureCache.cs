/*
 * Keeps one record per texture name, created on first lookup and kept in a dictionary, plus a
 * separate active list of records that have been loaded. Load and LoadPersistent ask Core.Loader
 * for the texture, or replay a finished job's result, and mark the record active; subscribers
 * receive the texture through the record's WasLoaded event. Update is meant to run every frame: it
 * ages untouched non-persistent active records and unloads those idle past a limit, firing
 * PreUnload first. Get returns a texture only for an active record whose loader job exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD {
    public class TextureCache {
        public void Update() {
            // Frame time is clamped to 0.02–0.07 s, so a long hitch ages records by at most 0.07 s
            // and a fast frame still counts 0.02 s.
            float dt = Mathf.Clamp(RealTime.deltaTime, 0.02f, 0.07f);

            //maintain autounload on timer
            for (int i = 0; i < _active.Count; i++) {
                TextureData td = _active[i];
                if (td.Persistent) {
                    continue;
                }
                // A touch since the last frame resets the idle timer; otherwise the clamped time
                // accumulates. Example: a local texture left untouched at 60 fps gets 1/60 s
                // clamped up to 0.02 s, reaching 3 s after 150 frames.
                if (td.Touched) {
                    td.TimeSinceLastTouch = 0;
                    td.Touched = false; ;
                }
                else {
                    td.TimeSinceLastTouch += dt;
                }
                // Local textures unload after 3 s idle, HTTP ones after 60 s.
                if (td.TimeSinceLastTouch >= (td.IsHttp ? HttpAutoUnloadTime : AutoUnloadTime)) {
                    Unload(td);
                    _active.Remove(td);
                    // Steps the index back because the current element was removed, so the record
                    // that shifted into this slot is not skipped.
                    i--;
                }
            }
        }

        /// <summary>
        /// Subscribers are notified before release so they can drop their references; when the
        /// loader has no job for the name, nothing further is released.
        /// </summary>
        private void Unload(TextureData data) {
            data.OnPreUnload();
            if (data.Job == null) return;
            if (data.Job.IsAsset) {
                // Asset-backed results also go through Resources.UnloadAsset, in addition to the
                // loader's own unload.
                Resources.UnloadAsset(data.Job.Result);
            }

            Core.Loader.Unload(data.TextureName);
            _active.Remove(data);
        }

        /// <summary>
        /// Creates the record on the first request for a name, so every later call shares the same
        /// record and its subscriptions; null or empty names yield null.
        /// </summary>
        private TextureData GetData(string textureName) {
            if (string.IsNullOrEmpty(textureName)) return null;

            if (!_cache.ContainsKey(textureName)) {
                _cache.Add(textureName, new TextureData(textureName));
            }
            return _cache[textureName];
        }

        public Texture2D Get(string textureName) {
            var data = GetData(textureName);
            if (data == null) return null;
            if (!_active.Contains(data)) {
                return null;
            }
            if (data.Job == null) {
                return null;
            }
            return data.Job.Result;
        }

        public void Load(string textureName) {
            var data = GetData(textureName);
            if (data == null) return;
            Load(data);
        }

        public void LoadPersistent(string textureName) {
            var data = GetData(textureName);
            if (data == null) return;
            Load(data);
            // Update skips persistent records, so this texture stays loaded until MarkAsPersistent
            // clears the flag.
            data.Persistent = true;
        }

        /// <summary>
        /// If the loader already holds a finished job, its result goes to subscribers
        /// synchronously; otherwise the loader is asked to load, with OnWasLoaded as its callback.
        /// Either way the record is touched so Update resets its timer, and it is added to the
        /// active list once.
        /// </summary>
        private void Load(TextureData data) {
            if (data.Job != null && data.Job.State == JobState.Done) {
                //exists in internal cache
                data.OnWasLoaded(data.Job.Result);
            } else {
                Core.Loader.Load<Texture2D>(data.TextureName, data.OnWasLoaded);
            }
            data.Touched = true;
            if (!_active.Contains(data))
                _active.Add(data);
        }

        public void MarkAsPersistent(string textureName, bool flag) {
            var data = GetData(textureName);
            if (data == null) return;
            data.Persistent = flag;
        }

        /// <summary>
        /// Touching does not make a record active; it only keeps an already active record from
        /// aging.
        /// </summary>
        public void Touch(string textureName) {
            var data = GetData(textureName);
            if (data == null) return;
            data.Touched = true;
        }

        /// <summary>
        /// Handlers attach to the shared record; with load true, loaded may fire synchronously
        /// before this returns if a finished job exists.
        /// </summary>
        public void Subscribe(string textureName, Action<Texture2D> loaded, Action preUnload, bool load = false) {
            var data = GetData(textureName);
            if (data == null) return; data.WasLoaded += loaded;
            data.PreUnload += preUnload;
            if (load) Load(data);
        }

        public void UnSubscribe(string textureName, Action<Texture2D> loaded, Action preUnload) {
            var data = GetData(textureName);
            if (data == null) return; data.WasLoaded -= loaded;
            data.PreUnload -= preUnload;
        }

        public void DumpActive() {
            string txt = string.Empty;
            foreach (var item in _active) {
                txt += item.TextureName + "; ";
            }
            Log.Info(LogChannels.UI, "[TextureCache] [Active]\n" + txt);
        }

        public void DumpActiveNonPersistant() {
            string txt = string.Empty;
            foreach (var item in _active) {
                if (item.Persistent) continue;
                txt += item.TextureName + "; ";
            }
            Log.Info(LogChannels.UI, "[TextureCache] [Active] [NonPersistent]\n" + txt);
        }

        public void DumpPersistant() {
            string txt = string.Empty;
            foreach (var item in _active) {
                if (!item.Persistent) continue;
                txt += item.TextureName + "; ";
            }
            Log.Info(LogChannels.UI, "[TextureCache] [Active] [Persistent]\n" + txt);
        }

        public void DumpCache() {
            string txt = string.Empty;
            foreach (var item in _cache) {
                txt += item.Key + "; ";
            }
            Log.Info(LogChannels.UI, "[TextureCache] " + txt);
        }

        /// <summary>
        /// Holds per-name subscriber events, persistence and idle tracking; the job is looked up
        /// from Core.Loader on each access.
        /// </summary>
        class TextureData {
            public event Action<Texture2D> WasLoaded;
            public event Action PreUnload;
            public readonly string TextureName;
            public bool Persistent;
            public bool Touched;
            public float TimeSinceLastTouch;

            public TextureData(string textureName) {
                TextureName = textureName;
                IsHttp = LoaderJobProxy.IsHttp(textureName);
            }

            /// <summary>
            /// Copies the delegate to a local so the null check and the call use the same value.
            /// </summary>
            public void OnWasLoaded(Texture2D obj) {
                var handler = WasLoaded;
                if (handler != null)
                    handler(obj);
            }

            public void OnPreUnload() {
                var handler = PreUnload;
                if (handler != null)
                    handler();
            }

            public LoaderJob<Texture2D> Job { get { return Core.Loader.Get<Texture2D>(TextureName); } }

            public bool IsHttp { get; private set; }
        }

        /// <summary>
        /// Idle limits in seconds of clamped frame time.
        /// </summary>
        private const float AutoUnloadTime = 3;
        private const float HttpAutoUnloadTime = 60;
        private readonly Dictionary<string, TextureData> _cache = new Dictionary<string, TextureData>();
        private readonly List<TextureData> _active = new List<TextureData>();

    }
}
