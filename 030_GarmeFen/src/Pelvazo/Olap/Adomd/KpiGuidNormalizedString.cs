/*
 * Also reverts a token at the very start of a value that has no leading colon, a form the base
 * pattern would not match.
 */
#region

using System.Text.RegularExpressions;

#endregion

namespace Pelvazo.Olap.Adomd;

public class KpiGuidNormalizedString: GuidNormalizedString
{
    private static readonly Regex GuidWithNoColonRegex = new(@"^guid\(\d+\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    public KpiGuidNormalizedString(string value):
        base(value)
    {
    }

    /// <summary>
    /// For guid(0), the base class reverts :guid(0), and TrimStart then drops the leading colon
    /// from the restored text.
    /// </summary>
    public override string RevertGuids(string value)
    {
        // Workaround for StructureChanged or similar KPIs
        return GuidWithNoColonRegex.IsMatch(value)
                       ? base.RevertGuids(":" + value).TrimStart(':')
                       : base.RevertGuids(value);
    }
}
