/*
 * Maps a cabin's number and the colour upgrade level to its colour and talent. Cabins numbered
 * below the upgrade level are Green and the rest are Gray. Only Green cabins 0 to 5 have a talent,
 * taken from CabinTalents by index.
 */
namespace PWD
{
    public static partial class ConstantData
    {
        /// <summary>
        /// Order matters: the index is the cabin number.
        /// </summary>
        static readonly CabinTalentType[] CabinTalents =
        {
            CabinTalentType.IncreaseInventorySize,
            CabinTalentType.DecreaseChestsCD,
            CabinTalentType.EssencesX2Chance,
            CabinTalentType.IncreaseLootQuality,
            CabinTalentType.DecreaseTowersPrice,
            CabinTalentType.IncreaseMagicAndTowerChance
        };

        private static void SetsLevelUpParameter_PvEAndContent()
        {
        }

        public static CabinColor GetCabinColor(int cabinNumber, int cabinColorUpgradeLevel)
        {
            // At level 3, cabins 0, 1 and 2 are Green and cabin 3 onward are Gray.
            return cabinNumber < cabinColorUpgradeLevel ? CabinColor.Green : CabinColor.Gray;
        }

        public static CabinTalentType GetCabinTalent(int cabinNumber, int cabinColorUpgradeLevel)
        {
            // Gray cabins and numbers outside 0 to 5 give Undefined; at level 3, cabin 1 gives
            // DecreaseChestsCD.
            if (GetCabinColor(cabinNumber, cabinColorUpgradeLevel) == CabinColor.Gray || cabinNumber < 0 || cabinNumber >= CabinTalents.Length)
                return CabinTalentType.Undefined;
            return CabinTalents[cabinNumber];
        }
    }
}
