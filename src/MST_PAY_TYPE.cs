/*
 * Column index enum with id as its one column, at 0.
 */
using UnityEngine;

public class MST_PAY_TYPE
{
    public enum COLUMN
    {
        id,
    }
}
