/*
 * Fixed values: Fire through Poison are 0 to 5, the three Hero ranks are 6 to 8, and RedCrystals
 * is 9.
 */
namespace PWD
{
  public enum EssenceTypes
  {
    Fire = 0,
    Water = 1,
    Air = 2,
    Stone = 3,
    Wood = 4,
    Poison = 5,
    HeroBronze = 6,
    HeroSilver = 7,
    HeroGold = 8,
    RedCrystals = 9,
  }
}
