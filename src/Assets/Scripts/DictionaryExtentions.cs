/*
 * Joins a dictionary's entries into "key=value" pairs separated by "&", using each value's
 * ToString; an empty dictionary gives an empty string.
 */
using System.Linq;
using System.Collections.Generic;

public static class DictionaryExtentions
{        
    public static string ToURLParameter(
        this Dictionary<string, object> self
    )
    {
        var str = string.Empty;
        foreach(var pair in self.ToList())
        {
            if (str != string.Empty) str += "&";
            str += pair.Key + "=" + pair.Value.ToString();
        } 

        return str;
    }
}
