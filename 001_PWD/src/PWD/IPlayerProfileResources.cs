/*
 * Reads and changes player resources. Changes go through UpdateResource, either by resource type
 * and signed delta or with a ready PlayerResource, and each returns a ResourceTransactionMessage.
 * Essences are counted per type and quality, and crystals per level.
 */
namespace PWD
{
    /// <summary>
    /// Defines common interface for accessing player profile resources and its properties methods.
    /// </summary>
    public interface IPlayerProfileResources
    {
        ResourceTransactionMessage UpdateResource(
            ResourceTypes resourceType, int delta, CurrencyAction action,
            EssenceTypes essenceType = EssenceTypes.Air, int essenceQuality = 0);
        ResourceTransactionMessage UpdateResource(PlayerResource pr, CurrencyAction action);

        int Prime { get; }
        int Premium { get; }
        int GetEssenceCount(EssenceTypes type, int quality = 0);
        int GetCrystalCount(int level);

    }
}
