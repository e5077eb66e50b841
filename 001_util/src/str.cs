using System.Linq;
using System.Text.RegularExpressions;

namespace util;

public static class str
{
    /// <summary>
    /// The match of re in s as its groups (0 is the whole match), or null when re does not match.
    /// </summary>
    public static string[] Match(string s, Regex re)
    {
        var m = re.Match(s ?? "");
        if (!m.Success)
            return null;
        return m.Groups.Cast<Group>().Select(g => g.Value).ToArray();
    }
}
