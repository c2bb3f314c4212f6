// Stand-in for the FOX ad-tracking SDK (FoxPlugin): nothing is sent; the calls are only recorded.
using System.Collections.Generic;

public static class FoxPlugin
{
    static readonly Dictionary<string, string> s_parameters = new Dictionary<string, string>();
    static readonly List<int> s_ltvSent = new List<int>();

    public static IList<int> LtvSent { get { return s_ltvSent.AsReadOnly(); } }

    public static void addParameter(string key, string value) { s_parameters[key ?? ""] = value; }
    public static void sendLtv(int ltvId)
    {
        s_ltvSent.Add(ltvId);
        s_parameters.Clear();
    }
}
