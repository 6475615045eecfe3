/*
 * Decides whether a counter offer may appear after a lost challenge. CounterOfferSetting.CanAppear
 * first defers to the base setting. It then needs a CounterOfferArgs context and rejects profiles
 * that own a non-shard card listed in HasNotCards. Each CounterOfferTrigger then runs in turn: a
 * trigger fires only when level, challenge number and deck entities match and enough matching
 * losses have built up. The loss counter lives in the context's ContextOfferState, so it persists
 * between calls and is written back after every trigger.
 */
using System;
using System.Linq;
using BELVANEX;

namespace PWD
{
    public class CounterOfferTrigger
    {
        public int Chance;
        public int MinLevel;
        public int MaxLevel;
        public string[] Entities;
        public int MinChallengeNumber;
        public int MaxChallengeNumber;
        public int NeedLossCount;

        /// <summary>
        /// Returns true only on the call where a matching loss brings lossCounter up to
        /// NeedLossCount, and that call resets it to 0. With NeedLossCount 3 and a counter of 0,
        /// three matching calls return false, false, true and leave 1, 2, 0. A NeedLossCount of 0
        /// or 1 fires on the first matching call. Out-of-range or non-matching calls leave the
        /// counter unchanged.
        /// </summary>
        public bool Check(
            string offerId,
            int level,
            string[] entities,
            int lossChallengeNumber,
            Random random,
            ref int lossCounter)
        {
            // checking range 
            if (level >= MinLevel && (MaxLevel == 0 || level < MaxLevel))
            {
                // Both ranges are half-open and a maximum of 0 means no upper limit: MinLevel 5
                // with MaxLevel 10 accepts levels 5 through 9, and the challenge number follows
                // the same rule.
                if (lossChallengeNumber >= MinChallengeNumber && (MaxChallengeNumber == 0 || lossChallengeNumber < MaxChallengeNumber))
                {
                    var inDeck = false;

                    // One shared entity between Entities and the deck is enough; order and
                    // duplicates do not matter.
                    for (int k = 0; k < Entities.Length; k++)
                    {
                        if (entities.Contains(Entities[k]))
                        {
                            inDeck = true;
                            break;
                        }
                    }

                    if (inDeck == false) // Deck contains not from Probability condition list
                    {
                        if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "CounterOfferTrigger {0} check false need entities: ({1}), exists: ({2})", offerId, string.Join(", ", Entities), string.Join(", ", entities)); }
                    

                        return false;
                    }
                    else
                    {
                        // Only losses that pass every range and entity check are counted.
                        lossCounter++;
                        if (lossCounter < NeedLossCount)
                        {
                            // loss below threshold
                            if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "CounterOfferTrigger {0} check false loss counter: {1}, need: {2}", offerId, lossCounter, NeedLossCount); }

                            return false;
                        }
                        else
                        {
                            // true
                            lossCounter = 0;

                            return true;
                        }
                    }
                }
            }
            
            // Reached only when the level or challenge number is out of range, because the entity
            // and counter branches return on their own.
            if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "CounterOfferTrigger {0} check false level {1} (min {2} max {3}) lossChallengeNumber {4}(min {5} max {6})", offerId, level, MinLevel, MaxLevel, lossChallengeNumber, MinChallengeNumber, MaxChallengeNumber); }
            
            return false;
        }
    }

    public class CounterOfferArgs
    {
        public string[] Entities;
        public int LossChallengeNumber;
        public ContextOfferState State;
    }

    public class CounterOfferSetting : ContextOfferSetting
    {
        public string[] HasNotCards;
        public CounterOfferTrigger[] Triggers;

        public CounterOfferSetting()
        {
        }

        public override bool CanAppear(PlayerProfile profile, object context)
        {
            var result = base.CanAppear(profile, context);
            if (result)
            {
                // Any context that is not a CounterOfferArgs, including null, blocks the offer.
                var arg = context as CounterOfferArgs;
                if (arg == null)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear arg == null", Id); }

                    return false;
                }
                
                // has card from list
                var hasSomeCard = profile.Collection.AllCards().FirstOrDefault((c) => !c.IsShard && HasNotCards.Contains(c.CardType.Id)) != null;
                // Shards are ignored; owning a single full card whose type id is in HasNotCards is
                // enough to block.
                if (hasSomeCard)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear has some card {1}", Id, string.Join(", ", HasNotCards)); }

                    return false;
                }

                var random = ((IPlayerProfileRandom)profile).Random;
                for (int i = 0; i < Triggers.Length; i++)
                {
                    // The counter is re-read from the state on each pass, so a trigger sees what
                    // the previous one left; if two triggers both match the deck in one call, both
                    // add to it.
                    var lossCounter = arg.State.TriggerCounter;
                    // trigggers are checked sequentially, first one affect
                    if (Triggers[i].Check(Id, profile.Level, arg.Entities, arg.LossChallengeNumber, random, ref lossCounter))
                    {
                        // The counter is written back on both branches, so increments from
                        // triggers that did not fire are kept; the first trigger that fires wins
                        // and later ones are not checked.
                        arg.State.TriggerCounter = lossCounter;

                        return true;
                    }
                    else
                    {
                        arg.State.TriggerCounter = lossCounter;
                    }
                }

                // Also the result when Triggers is empty.
                return false;
            }

            return result;
        }
    }
}
