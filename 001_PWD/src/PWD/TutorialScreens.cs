/*
 * Three tutorial screens with implicit values 0 to 2, starting at WorldMap.
 */
namespace PWD {
    public enum TutorialScreens
    {
        WorldMap,
        SessionPreview,
        SessionBattle,
    }
}
