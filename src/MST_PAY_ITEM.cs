/*
 * Column positions read by PayItemData, plus ROW names for the first four rows, 0 to 3.
 */
using UnityEngine;

public class MST_PAY_ITEM
{

    public enum ROW
    {
        ITEM_001,
        ITEM_002,
        ITEM_003,
        ITEM_004,
    }

    public enum COLUMN
    {
        id,
        product_id,
        product_type,
        name,
        price,
        num,
    }

}
