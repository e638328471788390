/// <summary>
/// Column positions id 0 through script_file_name 5, numbered in declaration order.
/// </summary>
public class MST_ALBUM
{
    public enum COLUMN
    {
        id = 0,
        chara_id,
        name,
        conditions,
        thumbnail_name,
        script_file_name
    }
}
