namespace SharedTypes {
    /// <summary>
    /// Play by categories (offers) or groups
    /// Categories, like "oil", can have similar type of content
    /// Groups, like "I", can have multiple categories inside, but all of them of same price
    /// </summary>
    public enum OfferGroup {
        Context,
        Card,
        Rune,
        Count,
        Feeder,
        Currency,
        Key,
        Essence,
        Progress
    }

    /// <summary>
    /// Spender profile, purchasing power tier
    /// </summary>
    public enum SpenderGroup {
        NP,//no first payment
        I,//ΡΠΌ <= 0.99
        II,//0.99 < ΡΠΌ <= 9.99
        III,//9.99 < ΡΠΌ <= 99.99
        IV,//99.99 < ΡΠΌ <= 499.99
        V//499.99 < ΡΠΌ
    }
}
