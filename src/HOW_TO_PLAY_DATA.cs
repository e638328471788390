/// <summary>
/// Column positions for a table: id 0, title 1, message 2.
/// </summary>
public class HOW_TO_PLAY_DATA  
{

    public enum COLUMN
    {
        id,
        title,
        message,
    }
}
