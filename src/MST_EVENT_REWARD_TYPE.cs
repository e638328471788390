/*
 * Column index enum holding just id, which takes position 0.
 */
using UnityEngine;

public class MST_EVENT_REWARD_TYPE
{
    
    public enum COLUMN
    {
        id,
    }
}
