/*
 * Supplies analytics code with profile data in a ready form. Each single Statistic method returns
 * one named key-value pair, which fits as one entry of an event payload. DefaultStatistic and
 * RevenueStatistic return whole dictionaries, and FillUserProperties writes into a dictionary that
 * the caller owns.
 */
using System.Collections.Generic;

namespace PWD
{
    /// <summary>
    /// Defines API of the profile required to collect the statistic.
    /// </summary>
    public interface IPlayerProfileStatistic
    {
        int Level { get; }
        string LastMission { get; }

        KeyValuePair<string, object> VisiblePointsStatistic();
        KeyValuePair<string, object> DeckCardsStatistic();
        /// <summary>
        /// A map point can be given as a state or by name; the challenge number defaults to 0 and
        /// the difficulty to None.
        /// </summary>
        KeyValuePair<string, object> MapPointStatistic(MapPointState pointState, int challengeNumber = 0, DifficultyMode diffMode = DifficultyMode.None);
        KeyValuePair<string, object> MapPointStatistic(string pointName, int challengeNumber = 0, DifficultyMode diffMode = DifficultyMode.None);
        KeyValuePair<string, object> BaseCardStatistic(ICardInstance cardInstance);
        KeyValuePair<string, object> FusingCardStatistic(ICardInstance cardInstance);

        Dictionary<string, object> DefaultStatistic();
        Dictionary<string, object> RevenueStatistic();

        void FillUserProperties(Dictionary<string, object> properties);
    }
}
