/*
 * Where a PvP opponent comes from: the owner, remote, fake, local or test.
 */
namespace PWD
{
    public enum PvpOpponentKind
    {
        Owner = 0,
        Remote,
        Fake,
        Local,
        Test
,
    }
}
