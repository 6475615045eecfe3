using System;
using System.Collections.Generic;

using MongoDB.Bson.Serialization.Attributes;

using static Spark;

namespace PWD
{
    /// <summary>
    /// Stored as a single document whose id defaults to "offer_config"; unknown stored fields are
    /// skipped when it is read back.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class OfferConfig
    {
        /// <summary>
        /// Context may have no followers, a group may not follow itself, and Context may never be a
        /// follower. A null array fails, an empty one passes.
        /// </summary>
        public static bool ValidateOfferGroupFollowers(OfferGroup group, OfferGroup[] followers, out string error)
        {
            if (group == OfferGroup.Context)
            {
                error = "Context offers can not have followers";
                return false;
            }

            if (followers == null)
            {
                error = $"Offer group {group} followers is null";
                return false;
            }

            if (followers.Length > 0)
            {
                for (int i = 0; i < followers.Length; i++)
                {
                    if (followers[i] == OfferGroup.Context)
                    {
                        error = $"Offer group {group} followers contains Context group";
                        return false;
                    }

                    if (followers[i] == group)
                    {
                        error = $"Offer group {group} followers contains same group";
                        return false;
                    }
                }
            }

            // On success error is the empty string, never null, so callers can rely on it being
            // set.
            error = string.Empty;
            return true;
        }

        /// <summary>
        /// Stops at the first failure and leaves that message in error. A null dictionary fails,
        /// but an empty dictionary passes.
        /// </summary>
        public bool Validate(out string error)
        {
            error = string.Empty;
            if (this.SpenderGroupRange == null)
            {
                error = "Spender group range dict is empty";
                return false;
            }

            foreach (KeyValuePair<SpenderGroup, IntRange> kvp in SpenderGroupRange)
            {
                // IntRange.Validate writes error itself, so its message is the one returned.
                if (!kvp.Value.Validate(out error))
                    return false;
            }

            if (this.OfferGroupFollowers == null)
            {
                error = "Offer group followers dict is empty";
                return false;
            }

            foreach (KeyValuePair<OfferGroup, OfferGroup[]> kvp in OfferGroupFollowers)
            {
                if (!ValidateOfferGroupFollowers(kvp.Key, kvp.Value, out error))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first range that contains amount, in dictionary enumeration order, so
        /// overlapping ranges make the result depend on that order. Amounts below every range, such
        /// as 0 with the defaults, fall through to NP.
        /// </summary>
        public SpenderGroup GetSpenderGroup(int amount)
        {
            foreach (var kvp in this.SpenderGroupRange)
            {
                // Passes 0 as the second argument, so placement ignores
                // SpenderGroupTopPartPercent. Only InSpenderGroup applies it.
                if (kvp.Value.Include(amount, 0))
                {
                    return kvp.Key;
                }
            }

            return SpenderGroup.NP;
        }

        /// <summary>
        /// With topPart set, the range check uses SpenderGroupTopPartPercent, which keeps players
        /// from switching groups too often. An unknown group returns false rather than throwing.
        /// </summary>
        public bool InSpenderGroup(SpenderGroup group, int amount, bool topPart = false)
        {
            // Throws if SpenderGroupRange is null, which Validate reports as an error.
            if (SpenderGroupRange.TryGetValue(group, out IntRange range))
                return range.Include(amount, topPart ? this.SpenderGroupTopPartPercent : 0);

            return false;
        }

        [BsonId]
        public string Id = "offer_config";

        /// <summary>
        /// Процент на входимость в группу в зависимости от открыоперем (игроком) настроек.
        /// Если настройка закрытая (игроком), то вхоидимость идет без процентов
        /// # ЭТО НУЖНО ДЛЯ ТОГО, ЧТОБЫ У ИГРОКОВ НЕ ПРОИСХОДИЛО ЧАСТОГО ПЕРЕХОДА ИЗ ОДНОЙ ГРУППЫ В ДРУГУЮ
        /// </summary>
        [Member(1)]
        public int SpenderGroupTopPartPercent = 50;

        /// <summary>
        /// Кулдаун ( в минутах), в течении которого не рассчитываются офферы.
        /// Оффер рассчитывается если, дата расчета плюс кулдаун больше текущей даты
        /// </summary>
        [Member(2)]
        public int GreaterSpenderGroupCooldownMinutes = 60 * 24 * 4;

        /// <summary>
        /// Диапазоны обязательных забеков для попадания в группу
        /// </summary>
        [Member(3)]
        public Dictionary<SpenderGroup, IntRange> SpenderGroupRange = new Dictionary<SpenderGroup, IntRange>()
        {
            { SpenderGroup.I, new IntRange(99, 499) },
            { SpenderGroup.II, new IntRange(500, 999) },
            { SpenderGroup.III, new IntRange(1000, 2999) },
            { SpenderGroup.IV, new IntRange(3000, 9999) },
            { SpenderGroup.V, new IntRange(10000, Int32.MaxValue) },
        };

        /// <summary>
        /// Максимальное количество контекстных офферов
        /// </summary>
        [Member(4)]
        public int ContextOffersMaxCount = 2;

        /// <summary>
        /// Максимальное количество (не контекстных) офферов
        /// </summary>
        [Member(5)]
        public int OtherOffersMaxCount = 2;

        /// <summary>
        /// Кулдаун (в минутах), оффера у игроков не из списка с выигрышной группой
        /// </summary>
        [Member(6)]
        public int BaseCooldownMinutes = 12 * 50;

        /// <summary>
        /// Дополнительный кулдаун (в минутах), для оффера у игроков не из списка с выигрышной группой
        /// </summary>
        [Member(7)]
        public int AdditionalCooldownMinutes = 30;

        /// <summary>
        /// Кулдаун (в минутах), оффера у игроков с выигшрышной группой
        /// </summary>
        [Member(8)]
        public int AfterBuyCooldownMinutes = 3 * 24 * 60;

        /// <summary>
        /// Минимальный вес каждой группы, при котором для группы можно будет учитывать офферы
        /// </summary>
        [Member(9)]
        public int OfferGroupMinWeightCount = 2;

        /// <summary>
        /// Группы офферов, с которыми не могут комбинироваться офферы из данной группы
        /// </summary>
        [Member(10)]
        public Dictionary<OfferGroup, OfferGroup[]> OfferGroupFollowers = new Dictionary<OfferGroup, OfferGroup[]>()
        {
            { OfferGroup.Card, new OfferGroup[] { } },
            { OfferGroup.Rune, new OfferGroup[] { } },
            { OfferGroup.Count, new OfferGroup[] { } },
            { OfferGroup.Feeder, new OfferGroup[] { } },
            { OfferGroup.Currency, new OfferGroup[] { } },
            { OfferGroup.Key, new OfferGroup[] { } },
            { OfferGroup.Essence, new OfferGroup[] { } },
        };

        /// <summary>
        /// Время жизни оффера. Если время активных офферов и оффера игрока задетектило, что перкрытие активных офферов,
        /// он отменяетс, и пересчитывается из новых активных офферов. Это время должно препышать время кулдауна. Идеально, если оно кратно кулдауну, тогда оффер будет выходить через равные промежутки дней
        /// </summary>
        [Member(11)]
        public int ActiveOfferLifeTimeMinutes = 24 * 60;

        /// <summary>
        /// Таймеры сброса ежднвеных офферов, и офферов выходных. Обеспечивает игроку возможность обновления таймера,
        /// если возникла ошибка в рассчете, и оффер дошел до игрока.
        /// </summary>
        [Member(12)]
        public TimeOfferSettings TimeOfferSettings;
    }
}
