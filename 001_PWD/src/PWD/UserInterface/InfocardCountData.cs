/*
 * Keys naming integer values read from an info card, such as rarity, fuse levels, use counts and
 * shard counts.
 */
namespace PWD.UserInterface {
    public enum InfocardCountData {
        Rarity,
        BaseRarity,
        RarityForView,
        FuseLevel,
        MaxFuseLevel,
        MaxUseCount,
        UseCount,
        ShardsCount,
        ShardsForAssemble,
        MaxUseCountForRarity,
        MaxFuseLevelForRarity,
        MinEvolveFuseLevel,
        BaseFoilLevel
    }
}
