/*
 * Declares a column index enum holding only id, at position 0.
 */
using UnityEngine;

public class INSTALLATION_TIME
{
    public enum COLUMN
    {
        id,
    }
}
