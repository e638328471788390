/*
 * Column positions for a master table, counted from 0 in declaration order, so installation_time
 * is 9.
 */
using UnityEngine;

public class MST_AREA
{
    public enum COLUMN
    {
        id,
        idx,
        filename,
        thumbnail_name,
        area_name,
        installation_num,
        set_area_0,
        set_area_1,
        set_area_2,
        installation_time,
        /// <summary>
        /// chara_000 is column 10; chara_011 ends the row at 21.
        /// </summary>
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
