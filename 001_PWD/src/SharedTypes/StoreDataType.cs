/*
 * String constants for stores: the StoreType key, the EoStore, AppStore and GooglePlay store
 * names, and the currentResource and currentCost data keys. StoreResourceCost is an alias for a
 * string-to-int dictionary.
 */
namespace SharedTypes
{
    using StoreResourceCost = System.Collections.Generic.Dictionary<string, int>;
    /// <summary>
    /// Перечень типов магазинов
    /// </summary>

    public class StoreDataType
    {
        public static readonly string STORE_TYPE_NAME = "StoreType";
        // типы магазинов
        public static readonly string EOSTORE_NAME = "EoStore";
        public static readonly string APPSTORE_NAME = "AppStore";
        public static readonly string GOOGLEPLAY_NAME = "GooglePlay";

        // название данных 
        public static readonly string CURRENT_RESOURCE_NAME = "currentResource";
        public static readonly string CURRENT_GOODS_COST_NAME = "currentCost";
    }
    
}
