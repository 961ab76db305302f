/*
 * Copies an object's fields into a dictionary by name using reflection, by default only public
 * instance fields.
 */
using System.Reflection;
using System.Collections.Generic;

public static partial class ObjectExtentions
{
    public static Dictionary<string, object> ToDictionary(
        this object self, 
        BindingFlags flags = (BindingFlags.Public | BindingFlags.Instance)
    )
    {
        var dic = new Dictionary<string, object>();
        var fields = self.GetType().GetFields(flags);
        foreach(var field in fields)
        {
            var key = field.Name;
            var val = field.GetValue(self);
            // Null fields are left out, so their keys are missing from the result.
            if (val != null)
            {
                dic[key] = val;
            }
        }

        return dic;
    }
}
