/// <summary>
/// Column index enum whose only member, id, maps to column 0.
/// </summary>
public class ITEM_TYPE
{
    public enum COLUMN
    {
        id,
    }
}
