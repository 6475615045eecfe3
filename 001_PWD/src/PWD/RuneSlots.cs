/*
 * Seven rune slots mapped to indexes 0 to 6, so Slot1 is index 0.
 */
namespace PWD
{
    public enum RuneSlots {
        Slot1 = 0,
        Slot2 = 1,
        Slot3 = 2,
        Slot4 = 3,
        Slot5 = 4,
        Slot6 = 5,
        Slot7 = 6
    }
}
