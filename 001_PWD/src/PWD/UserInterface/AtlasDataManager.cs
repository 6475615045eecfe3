using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
    public static class AtlasDataManager
    {
        public static bool UseSD { get { return Screen.height <= 1280; } }
        public const string CommonAtlasName = "CommonAtlas";

        private static readonly Dictionary<string, AtlasData> _atlasDatas = new Dictionary<string, AtlasData>();

        public static Sprite GetSprite(string atlasName, string spriteName)
        {
            if (!AtlasExists(atlasName) || string.IsNullOrEmpty(spriteName))
                return null;
            return _atlasDatas[atlasName][spriteName];
        }

        public static Sprite GetCommonSprite(string spriteName)
        {
            return GetSprite(CommonAtlasName, spriteName);
        }

        public static string GetAtlasFileName(string aName)
        {
            if (Screen.height > 1280 && SystemInfo.maxTextureSize >= 4096)
                return aName;
            else
                return aName + "_SD";
        }

        private static bool TryLoadAtlas(string atlasName)
        {
            AtlasData atlasData = null;

            if (Application.isEditor && !Application.isPlaying)
            {
    #if UNITY_EDITOR
                atlasData = AssetDatabase_Def.LoadAsset(UnityLoader.GetPathOfFile(GetAtlasFileName(atlasName), ContentType.UI_ATLAS), typeof(AtlasData)) as AtlasData;
    #endif
            }
            else
            {
                atlasData = Core.Loader.Get<AtlasData>(GetAtlasFileName(atlasName)).Result;
            }

            if (atlasData != null)
                _atlasDatas.Add(atlasName, atlasData);
            else if (!Application.isEditor)
                Debug.LogError("No Atlas data for " + atlasName);

            return atlasData != null;
        }

        public static bool AtlasExists(string atlasName)
        {
            if (string.IsNullOrEmpty(atlasName))
                return false;

            if (_atlasDatas.ContainsKey(atlasName))
                return true;

            return TryLoadAtlas(atlasName);
        }

        public static IEnumerable<string> GetAtlasSprites(string atlasName, string match = null)
        {
            if (!AtlasExists(atlasName))
                yield break;

            foreach (var spriteName in _atlasDatas[atlasName])
            {
                if (match == null || spriteName.Contains(match))
                    yield return spriteName;
            }
        }

        public static void ResetData()
        {
            _atlasDatas.Clear();
        }
    }
}
