/*
 * Kinds a card instance can belong to, with None meaning no kind.
 */
namespace PWD
{
    public enum CardInstanceKind
    {
        None,
        Tower,
        Magic,
        Creep,
        Crew,
        Rune,
        Resource,
        Other
    }
}
