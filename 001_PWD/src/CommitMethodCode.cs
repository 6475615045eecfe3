/// <summary>
/// A static class holding one integer constant, CraftTalent, set to 10.
/// </summary>
public static class CommitMethodCode
{
    public const int CraftTalent = 10;
}
