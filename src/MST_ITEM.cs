/*
 * Column positions read by ItemData; chara_000 lands at 9, the base ItemData adds each character
 * id to.
 */
using UnityEngine;

public class MST_ITEM
{
    public enum COLUMN
    {
        id,
        name,
        description,
        consumption_type,
        price,
        type,
        image_name,
        thumbnail_name,
        value,
        chara_000,
        chara_001,
        chara_002,
        chara_003,
        chara_004,
        chara_005,
        chara_006,
        chara_007,
        chara_008,
        chara_009,
        chara_010,
        chara_011

    }
}
