/*
 * Builds Resources paths from map, group and config names, loads the matching text assets and
 * turns them into map, group-setting and tile-group objects with XmlSerializer. Each map has a
 * folder named after itself, holding the map file and a GroupConfiguration subfolder.
 * GetConfigsListForMap returns the asset names in that subfolder, which LoadMapSettings takes as
 * configName. Only LoadMapSettings keeps its results, in a static dictionary shared by all
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapLoader
{
    /// <summary>
    /// Relative to a Resources folder, so paths built on it carry no file extension.
    /// </summary>
    private const string MAPS_FOLDER_PATH = "TextResources/Maps/"; 
    
    /// <summary>
    /// Gates only LoadMap's empty-name error and loading message; every other error is always
    /// logged.
    /// </summary>
    private static bool isDebug = true;

    /// <summary>
    /// Keyed by full resource path, so one config name under two maps gives two entries; failed
    /// loads are never stored and are retried.
    /// </summary>
    private static Dictionary<string, MapGroupsSetting> _cacheDict = new Dictionary<string, MapGroupsSetting>();
    
    public static TileMap LoadMap(string mapName)
    {
        TileMap tileMap = null;
        
        if(string.IsNullOrEmpty(mapName))
        {
            if(isDebug)
                Log.Error (LogChannels.Gameplay, "Loaded map name are empty");    	
            return null;
        }
        if(isDebug)
            Log.Info (LogChannels.Gameplay, "Loading map: {0}", mapName);	
        
        // The map file sits in a folder of its own name: "Level1" gives
        // "TextResources/Maps/Level1/Level1".
        string loadedPath = MAPS_FOLDER_PATH + mapName + "/" + mapName;
        
        TextAsset textAsset = Resources.Load<TextAsset>(loadedPath);
        if(textAsset != null)
        {
            tileMap = XmlSerializer<TileMap>.Deserialize(textAsset.text);
        }
        else
        {
            Log.Error(LogChannels.All, "Cannot load map by name : " + mapName);
            return null;
        }
        return tileMap;
    }
    
    public static List<string> GetConfigsListForMap(string mapName)
    {
        List<string> result = null;

        string loadedPath = MAPS_FOLDER_PATH + mapName + "/" + "GroupConfiguration/";
        
        TextAsset[] textAssets = Resources.LoadAll<TextAsset>(loadedPath);

        if (textAssets != null && textAssets.Length > 0)
        {
            result = (from textAsset in textAssets
                      select textAsset.name).ToList();
        }
        else
        {
            Log.Error (LogChannels.All, "Cannot find configuration for map: " + mapName);	
        }
		return result;
	}

	public static MapGroupsSetting LoadMapSettings(string mapName, string configName)
	{
	    MapGroupsSetting res = null;
		if (string.IsNullOrEmpty(configName))
		{
			Log.Error(LogChannels.All, "Config name are empty");
			return null;
		}

		string loadedPath = MAPS_FOLDER_PATH + mapName + "/" + "GroupConfiguration/" + configName;
        // A cache hit returns the stored object, so all callers share one instance.
        if (!_cacheDict.TryGetValue(loadedPath, out res))
        {
            TextAsset textAsset = Resources.Load<TextAsset>(loadedPath);

            if (textAsset != null)
            {
                res = XmlSerializer<MapGroupsSetting>.Deserialize(textAsset.text);
                _cacheDict.Add(loadedPath, res);
                // The text is already parsed, so the asset can be released.
                Resources.UnloadAsset(textAsset);
            }
            else
            {
                Log.Error(LogChannels.All, string.Format("Cannot find map settings:{0} for map:{1}", configName, mapName));
            }
        }

        return res;
	}

    public static TileGroupSettings LoadGroupSettings(string mapName, string groupName, string settingsName)
    {
        TileGroupSettings tileGroupSettings = null;
        
        // Resources paths omit extensions, so "Forest.xml" becomes "Forest"; every ".xml" in the
        // name is removed, not only a trailing one.
        settingsName = settingsName.Replace(".xml", string.Empty);
        
        string loadedPath = MAPS_FOLDER_PATH + mapName + "/" + groupName + "/" + settingsName;
        
        TextAsset textAsset = Resources.Load<TextAsset>(loadedPath);
        if(textAsset != null)
        {
            tileGroupSettings = XmlSerializer<TileGroupSettings>.Deserialize(textAsset.text);
            return tileGroupSettings;
        }
        else
        {
            Log.Error (LogChannels.All, "Cannot find asset at path :" + loadedPath);	
        }

        return null;
    }

}
