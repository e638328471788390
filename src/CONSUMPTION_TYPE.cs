/// <summary>
/// Column index enum with a single id column at position 0.
/// </summary>
public class CONSUMPTION_TYPE
{

    public enum COLUMN
    {
        id,
    }
}
