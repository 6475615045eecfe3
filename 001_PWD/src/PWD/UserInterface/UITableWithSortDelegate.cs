/// <summary>
/// A UITable subclass that adds no members, so it behaves as a UITable.
/// </summary>
public class UITableWithSortDelegate : UITable
{
}
