/*
 * Shared helpers for world-map popups: building a point's title, starting a battle from a point,
 * and collecting cheat controls. Two cheat hooks have their calls removed unless USE_CHEATS is
 * defined.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using PWD;
using UnityEngine;

namespace PWD.UserInterface
{
    public static class IWorldMapPopUpExt
    {
        public static string GetTitle(this IWorldMapPopUp popUp, WorldMapPoint activePoint)
        {
            // The key is the point's prefab name with a prefix, so prefab Reef gives
            // art_level_name_Reef.
            string titleKey = "art_level_name_" + Core.PlayerProfile.GetPrefabNameForPoint(activePoint.ComplexName.ToString());
            return TextManager.ParseAndFormat(titleKey);
        }

        public static void DoAttack(this IWorldMapPopUp popUp, WorldMapPoint activePoint)
        {
            if (activePoint != null)
            {
                var point = activePoint;
                // The popup is hidden in both branches. With a point, the session starts only
                // inside the inventory-expansion check's callback.
                popUp.Hide();

                MapPointState state = Core.PlayerProfile.GetPointState(point.PointName);
                ExpandInventoryAlert.CheckAndShowCommon(() =>
                {
                    Core.GoToSession(state, Core.PlayerProfile.Level, Core.PlayerProfile.Collection, ConstantData.GetEnterPreviewMode(state), Core.OnReturnedToMap);
                });
            }
            else
            {
                popUp.Hide();
            }
        }
    }

    public static class IWorldMapPopUpCheatExt
    {
        /// <summary>
        /// Conditional strips calls to this method from builds without USE_CHEATS.
        /// </summary>
        [Conditional("USE_CHEATS")]
        public static void InstaWinCheat(this IWorldMapPopUp popUp, WorldMapPoint activePoint)
        {
        }

        [Conditional("USE_CHEATS")]
        public static void InstaEndRunCheat(this IWorldMapPopUp popUp, WorldMapPoint activePoint)
        {
        }


#region Utility

        public static void CollectCheatControls(this IWorldMapPopUp popUp, Transform root, List<GameObject> resultList)
        {
            for (int i = 0; i < root.childCount; ++i)
            {
                var child = root.GetChild(i);
                // Only direct children whose names start with Cheat are added, and resultList is
                // appended to, not cleared.
                if (child.name.StartsWith("Cheat"))
                {
                    resultList.Add(child.gameObject);
                }
            }
        }

#endregion 

    }
}
