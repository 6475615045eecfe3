/*
 * Defines a fixed set of string keys, one public constant per key, where each constant's value is
 * spelled exactly like its own identifier. Callers refer to the constant instead of typing the
 * literal, so each key is written in one place only.
 */
namespace PWD {
    /// <summary>
    /// These are const fields, so their values are copied into each referencing assembly at compile
    /// time and can serve as switch case labels or attribute arguments. Changing a value therefore
    /// needs every caller to be rebuilt.
    /// </summary>
    public static class StatisticParam {
        /// <summary>
        /// Keys are case-sensitive literals: clientID and clientIp differ after the shared prefix,
        /// and newClientID further down is a separate key, not an alias.
        /// </summary>
        public const string clientID = "clientID";
        public const string clientIp = "clientIp";
        public const string isTest = "isTest";
        public const string fbID = "fbID";
        public const string firstLogin = "firstLogin";
        public const string lastLogin = "lastLogin";
        public const string firstPayment = "firstPayment";
        public const string lastPayment = "lastPayment";
        public const string totalRevenue = "totalRevenue";
        public const string device = "device";
        public const string xp = "xp";
        public const string rating = "rating";
        public const string mines = "mines";
        public const string primeTotal = "primeTotal";
        public const string keysTotal = "keysTotal";
        public const string premiumTotal = "premiumTotal";
        public const string os = "os";
        public const string version = "version";
        public const string battle = "battle";
        public const string btime = "btime";
        public const string buid = "buid";
        public const string missionCurrency = "missionCurrency";
        public const string missionLifes = "missionLifes";
        public const string wave = "wave";
        public const string boss = "boss";
        public const string bossLives = "bossLives";
        public const string pointName = "pointName";
        public const string pointLevel = "pointLevel";
        public const string challengeN = "challengeN";
        public const string diffMode = "diffMode";
        public const string reason = "reason";
        public const string nodes = "nodes";
        public const string deck = "deck";
        public const string baseCard = "baseCard";
        public const string destroy = "destroy";
        public const string anomaly = "anomaly";
        public const string fusingCard = "fusingCard";
        public const string isSpecialFuse = "isSpecialFuse";
        public const string newClientID = "newClientID";
        public const string type = "type";
        public const string name = "name";
        public const string rarity = "rarity";
        public const string level = "level";
    }
}
