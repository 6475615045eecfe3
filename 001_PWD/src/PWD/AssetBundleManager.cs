/*
 * Loads resources by name through a global coroutine that looks them up in Library; Init and
 * UnloadResource do nothing.
 */
namespace PWD {
    using System.Collections;
    using UnityEngine;
    using System.IO;
    using System;
    using System.Collections.Generic;

    internal class AssetBundleManager {
        public static void Init() {}

        /// <summary>
        /// Waits until the end of the frame, then searches by file name without path or extension,
        /// e.g. "Fx/Boom.prefab" becomes "Boom". A miss logs an error and passes null to the
        /// callback. The type is used only in that message.
        /// </summary>
        private static IEnumerator LoadAssetInEditor(string name, Type type, Action<UnityEngine.Object> callback) {
            yield return new WaitForEndOfFrame();
            string shortName = Path.GetFileNameWithoutExtension(name);
            var assetObject = Library.Instance.GetResource(shortName);
            if (assetObject == null) {
                Debug.LogError("Failed to load asset " + name + " of type " + type.Name);
                callback(null);
                yield break;
            }
            callback(assetObject);
        }

        public static void LoadResourceAsync(string name, Type type, Action<UnityEngine.Object> callback) {
            Core.StartGlobalCoroutine(LoadAssetInEditor(name, type, callback));
        }

        public static void UnloadResource(UnityEngine.Object res) {
        }
    }
}
