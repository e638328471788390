/*
 * Column positions 0 to 4, from id through profile_name, in declaration order.
 */
using Cymemex.Framework;

public class MST_CHARACTER
{
    public enum COLUMN
    {
        id,
        name,
        image_name,
        thumbnail_name,
        profile_name
    }
}
