namespace PWD
{
    public enum SpenderGroup
    {
        /// <summary>
        /// NP is the result when no spender range matches.
        /// </summary>
        NP = 0,

        // Разделенные по сумме забеков
        I = 1,
        /// <summary>
        /// The default boundaries of these tiers are in OfferConfig.SpenderGroupRange.
        /// </summary>
        II = 2,
        III = 3,
        IV = 4,
        V = 5,
    }
}
