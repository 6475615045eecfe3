/*
 * Holds one stored set of battle tuning numbers as a single MongoDB document under a fixed id.
 * There is one group of values for Normal, one for Hard, and three HardHPMultiplier values.
 * Validate checks a whole loaded object field by field and stops at the first value outside its
 * allowed range. The static ValidateField checks one candidate value by field name without needing
 * an instance. Both methods write out the same ranges separately, so a changed range or a new
 * field must be added to both to keep them agreeing.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class BattleConfig
    {
        /// <summary>
        /// Fixed id, so every instance maps to the same MongoDB _id and a collection can hold at
        /// most one document with it.
        /// </summary>
        [BsonId, Member(1)]
        public string Id = "battle_config";

        /// <summary>
        /// Normal values. Validate allows 0.5 to 1.5 for this one, and every default below sits
        /// inside its own range.
        /// </summary>
        [Member(2)]
        public float HPCoefNormal = 1.0f;
        [Member(3)]
        public float DPStoHPSNormal = 0.9f;
        [Member(4)]
        public float DPStoHPSDeltaNormal = 0.025f;
        /// <summary>
        /// Has no initializer, so it starts at 0, the lowest value Validate accepts for it.
        /// </summary>
        [Member(5)]
        public float DPStoHPSDelta2Normal;
        [Member(6)]
        public float DPStoHPSDelta2BiasNormal = 3f;

        /// <summary>
        /// Hard values mirror the Normal ones and are checked against the same ranges.
        /// </summary>
        [Member(7)]
        public float HPCoefHard = 1.0f;
        [Member(8)]
        public float DPStoHPSHard = 0.9f;
        [Member(9)]
        public float DPStoHPSDeltaHard = 0.025f;
        [Member(10)]
        public float DPStoHPSDelta2Hard;
        /// <summary>
        /// Starts at 0, while its Normal counterpart starts at 3; both pass the 0 to 10 check.
        /// </summary>
        [Member(11)]
        public float DPStoHPSDelta2BiasHard;

        /// <summary>
        /// The three HardHPMultiplier values share one allowed range of 0.05 to 0.5.
        /// </summary>
        [Member(12)]
        public float HardHPMultiplier = 0.12f;
        [Member(13)]
        public float HardHPMultiplierEasy = 0.2f;
        [Member(14)]
        public float HardHPMultiplierHard = 0.12f;

        public BattleConfig() { }
        
        /// <summary>
        /// Checks fields in declaration order and returns false with the first failing field's
        /// message, so a later out-of-range value is only reported once the earlier ones pass.
        /// Bounds are inclusive: HPCoefNormal = 1.5 passes, while 1.6 fails with "HPCoefNormal not
        /// in range (0.5 - 1.5)".
        /// </summary>
        public bool Validate(out string failReason)
        {
            // Null means no failure, and it stays null whenever true is returned.
            failReason = null;
            if (HPCoefNormal < 0.5f || HPCoefNormal > 1.5f)
            {
                failReason = "HPCoefNormal not in range (0.5 - 1.5)";
                return false;
            }
            if (DPStoHPSNormal < 0.5f || DPStoHPSNormal > 1.3f)
            {
                failReason = "DPStoHPSNormal not in range (0.5 - 1.3)";
                return false;
            }
            if (DPStoHPSDeltaNormal < 0f || DPStoHPSDeltaNormal > 0.1f)
            {
                failReason = "DPStoHPSDeltaNormal not in range (0 - 0.1)";
                return false;
            }
            if (DPStoHPSDelta2Normal < 0f || DPStoHPSDelta2Normal > 0.5f)
            {
                failReason = "DPStoHPSDelta2Normal not in range (0 - 0.5)";
                return false;
            }
            if (DPStoHPSDelta2BiasNormal < 0f || DPStoHPSDelta2BiasNormal > 10f)
            {
                failReason = "DPStoHPSDelta2BiasNormal not in range (0 - 10)";
                return false;
            }

            if (HPCoefHard < 0.5f || HPCoefHard > 1.5f)
            {
                failReason = "HPCoefHard not in range (0.5 - 1.5)";
                return false;
            }
            if (DPStoHPSHard < 0.5f || DPStoHPSHard > 1.3f)
            {
                failReason = "DPStoHPSHard not in range (0.5 - 1.3)";
                return false;
            }
            if (DPStoHPSDeltaHard < 0f || DPStoHPSDeltaHard > 0.1f)
            {
                failReason = "DPStoHPSDeltaHard not in range (0 - 0.1)";
                return false;
            }
            if (DPStoHPSDelta2Hard < 0f || DPStoHPSDelta2Hard > 0.5f)
            {
                failReason = "DPStoHPSDelta2Hard not in range (0 - 0.5)";
                return false;
            }
            if (DPStoHPSDelta2BiasHard < 0f || DPStoHPSDelta2BiasHard > 10f)
            {
                failReason = "DPStoHPSDelta2BiasHard not in range (0 - 10)";
                return false;
            }

            if (HardHPMultiplier < 0.05f || HardHPMultiplier > 0.5f)
            {
                failReason = "HardHPMultiplier not in range (0.05 - 0.5)";
                return false;
            }
            if (HardHPMultiplierEasy < 0.05f || HardHPMultiplierEasy > 0.5f)
            {
                failReason = "HardHPMultiplierEasy not in range (0.05 - 0.5)";
                return false;
            }
            if (HardHPMultiplierHard < 0.05f || HardHPMultiplierHard > 0.5f)
            {
                failReason = "HardHPMultiplierHard not in range (0.05 - 0.5)";
                return false;
            }

            // Reached only when all thirteen fields are in range.
            return true;
        }

        /// <summary>
        /// Checks a single value by exact, case-sensitive field name, so it can run before the
        /// value is written into an instance. It returns true only when error is left null. For
        /// example ("DPStoHPSHard", 1.4f) sets the range message and returns false, while
        /// ("DPStoHPSHard", 1.0f) returns true.
        /// </summary>
        public static bool ValidateField(string fieldName, float fieldValue, out string error)
        {
            error = null;
            // The case labels are the field names as strings, so a renamed field whose label is
            // not updated falls to the default branch.
            switch (fieldName)
            {
                case "HPCoefNormal":
                    if (fieldValue < 0.5f || fieldValue > 1.5f)
                    {
                        error = "HPCoefNormal not in range [0.5 - 1.5]";
                    }
                    break;

                case "DPStoHPSNormal":
                    if (fieldValue < 0.5f || fieldValue > 1.3f)
                    {
                        error = "DPStoHPSNormal not in range [0.5 - 1.3]";
                    }
                    break;

                case "DPStoHPSDeltaNormal":
                    if (fieldValue < 0f || fieldValue > 0.1f)
                    {
                        error = "DPStoHPSDeltaNormal not in range [0 - 0.1]";
                    }
                    break;

                case "DPStoHPSDelta2Normal":
                    if (fieldValue < 0f || fieldValue > 0.5f)
                    {
                        error = "DPStoHPSDelta2Normal not in range [0 - 0.5]";
                    }
                    break;

                case "DPStoHPSDelta2BiasNormal":
                    if (fieldValue < 0f || fieldValue > 10f)
                    {
                        error = "DPStoHPSDelta2BiasNormal not in range [0 - 10]";
                    }
                    break;

                case "HPCoefHard":
                    if (fieldValue < 0.5f || fieldValue > 1.5f)
                    {
                        error = "HPCoefHard not in range [0.5 - 1.5]";
                    }
                    break;

                case "DPStoHPSHard":
                    if (fieldValue < 0.5f || fieldValue > 1.3f)
                    {
                        error = "DPStoHPSHard not in range [0.5 - 1.3]";
                    }
                    break;

                case "DPStoHPSDeltaHard":
                    if (fieldValue < 0f || fieldValue > 0.1f)
                    {
                        error = "DPStoHPSDeltaHard not in range [0 - 0.1]";
                    }
                    break;

                case "DPStoHPSDelta2Hard":
                    if (fieldValue < 0f || fieldValue > 0.5f)
                    {
                        error = "DPStoHPSDelta2Hard not in range [0 - 0.5]";
                    }
                    break;

                case "DPStoHPSDelta2BiasHard":
                    if (fieldValue < 0f || fieldValue > 10f)
                    {
                        error = "DPStoHPSDelta2BiasHard not in range [0 - 10]";
                    }
                    break;

                case "HardHPMultiplier":
                    if (fieldValue < 0.05f || fieldValue > 0.5f)
                    {
                        error = "HardHPMultiplier not in range [0.05 - 0.5]";
                    }
                    break;

                case "HardHPMultiplierEasy":
                    if (fieldValue < 0.05f || fieldValue > 0.5f)
                    {
                        error = "HardHPMultiplierEasy not in range [0.05 - 0.5]";
                    }
                    break;

                case "HardHPMultiplierHard":
                    if (fieldValue < 0.05f || fieldValue > 0.5f)
                    {
                        error = "HardHPMultiplierHard not in range [0.05 - 0.5]";
                    }
                    break;

                // Any name without a case, including Id and misspelled names, is rejected rather
                // than passed.
                default:
                    error = "Not implemented field validation";
                    break;                
            }

            // Every message set above is non-empty, so this is true exactly when no branch set an
            // error.
            return string.IsNullOrEmpty(error);
        }
    }
}
