
namespace PWD
{
    /// <summary>
    /// Class for pvp reward setting.
    /// </summary>
    public class PvPRewardSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PvPRewardSettings"/> class.
        /// </summary>
        /// <param name="isWeekendReward">A value indicating whether this instance is weekend reward.</param>
        /// <param name="rewardCount">Reward count.</param>
        /// <param name="cardTypeId">Card type id.</param>
        /// <param name="secondCardTypeId">Second card type id.</param>
        /// <param name="isShard">A value indicating whether this instance is shard.</param>
        /// <param name="title">Title.</param>
        /// <param name="rarity">Rarity.</param>
        /// <param name="lootId">Loot id.</param>
        /// <param name="evenLootId">Even loot id.</param>
        public PvPRewardSettings(bool isWeekendReward, int rewardCount,
                                 string cardTypeId, string secondCardTypeId,
                                 bool isShard,
                                 string title, int rarity, string lootId = null, string evenLootId = null)
        {
            this.IsWeekednReward = isWeekendReward;
            this.RewardCount = rewardCount;
            this.WeekendRewardCardTypeId = cardTypeId;
            this.SecondWeekendRewardCardTypeId = secondCardTypeId;
            this.IsShard = isShard;
            this.Title = title;
            this.Rarity = rarity;
            this.LootId = lootId;
            this.EvenLootId = evenLootId;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is weekend reward.
        /// </summary>
        /// <value><c>true</c> if this instance is weekend reward; otherwise, <c>false</c>.</value>
        public bool IsWeekednReward { get; private set; }


        /// <summary>
        /// Gets the reward count.
        /// </summary>
        /// <value>The reward count.</value>
        public SecureInt RewardCount { get; private set; }

        /// <summary>
        /// Gets the weekend reward card type identifier.
        /// </summary>
        /// <value>The weekend reward card type identifier.</value>
        public string WeekendRewardCardTypeId { get; private set; }

        /// <summary>
        /// Gets the second weekend reward card type identifier.
        /// </summary>
        /// <value>The second weekend reward card type identifier.</value>
        public string SecondWeekendRewardCardTypeId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is shard.
        /// </summary>
        /// <value><c>true</c> if this instance is shard; otherwise, <c>false</c>.</value>
        public bool IsShard { get; private set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the rarity.
        /// </summary>
        /// <value>The rarity.</value>
        public int Rarity { get; private set; }

        /// <summary>
        /// Gets the loot identifier.
        /// </summary>
        /// <value>The loot identifier.</value>
        public string LootId { get; private set; }
        public string EvenLootId { get; private set; }
    }
}
