/*
 * Declares one column position for a master table: id at index 0.
 */
using Cymemex.Framework;
using UnityEngine;

public class AREA_POS
{
    public enum COLUMN
    {
        id,
    }
}
