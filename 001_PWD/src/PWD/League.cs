/*
 * Ranks count up from 1, and within each tier 3 comes below 1. For example, Stone1 = 3 sits just
 * under Bronze3 = 4.
 */
namespace PWD
{
    public enum League
    {
        None    = 0,
        Stone3  = 1,
        Stone2  = 2,
        Stone1  = 3,
        Bronze3 = 4,
        Bronze2 = 5,
        Bronze1 = 6,
        Silver3 = 7,
        Silver2 = 8,
        Silver1 = 9,
        Gold3 = 10,
        Gold2 = 11,
        Gold1 = 12,
        Legend3 = 13,
        Legend2 = 14,
        Legend1 = 15,
    }
}
