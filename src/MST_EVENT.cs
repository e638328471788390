/*
 * Column positions 0 to 10, id through script_file, numbered in declaration order; wait is 5.
 */
using UnityEngine;

public class MST_EVENT
{

    public enum COLUMN
    {
        id,
        chara_id,
        pos,
        date,
        conditions,
        wait,
        up_rate_min,
        up_rate_max,
        reward_min,
        reward_max,
        script_file
    }


}
