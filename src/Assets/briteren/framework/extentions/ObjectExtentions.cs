/*
 * Returns true for a non-null plain object, or for a UnityEngine.Object that is not destroyed, and
 * false otherwise.
 */
using System;
using UnityEngine;

public static partial class ObjectExtentions
{
    public static bool isNull(this object obj)
    {
        if (obj is UnityEngine.Object)
        {
            UnityEngine.Object tmpObject = (UnityEngine.Object)obj;
            
            // Casting to UnityEngine.Object selects Unity's overloaded != operator, which treats a
            // destroyed object as null.
            if (tmpObject != null)
            {
                return true;
            }
            
            return false;
        }
        else if (obj != null)
        {
            return true;
        }
        
        return false;
    }
}
