/*
 * Builds locale keys and a texture id by appending fixed suffixes, so "box1" becomes "box1_title".
 */
namespace Data.LootBox
{
    public static class LootBoxExt
    {
        public static string GetTitleLocale(this string lootBoxId)
        {
            return lootBoxId + "_title";
        }

        public static string GetDescriptionLocale(this string lootBoxId)
        {
            return lootBoxId + "_description";
        }

        public static string GetTextureId(this string lootBoxId)
        {
            return lootBoxId + "_icon";
        }
    }
}
