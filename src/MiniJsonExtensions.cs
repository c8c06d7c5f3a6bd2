/*
 * Thin extension wrappers that encode a Hashtable or a string dictionary to JSON, or decode JSON
 * text.
 */
using System.Collections;
using System.Collections.Generic;

/// Extension methods for the MiniJSON library.
public static class MiniJsonExtensions
{
    public static string toJson(this Hashtable obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static string toJson(this Dictionary<string, string> obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    /// <summary>
    /// The 'as' cast returns null when the top-level JSON is not of the requested kind; for
    /// example, "[1]" yields null from hashtableFromJson.
    /// </summary>
    public static ArrayList arrayListFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as ArrayList;
    }

    public static Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }
}
