/*
 * Swaps a member property that points at a placeholder missing level for one on a real level of
 * the cube definition. GetDummyPropertyLevel passes only names that IsDummyLevelUniqueName flags
 * and splits them into a hierarchy unique name and a level number. It then asks the cube
 * definition for that level. Populate returns the input unchanged when no level comes back.
 * Otherwise it builds a property on that level, and for non-intrinsic properties it prefers the
 * cube's own.
 */
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using System.Text.RegularExpressions;
using Pelvazo.Text;

namespace GarmeFen.Resources.CellSets.BackwardsCompatibility;

internal class DummyMemberPropertyPopulator
{
    /// <summary>
    /// For [Geo].[Region].[Missing level 3], the greedy bracket group captures [Geo].[Region] and
    /// levelNumber captures 3. The name must end right after the closing bracket.
    /// </summary>
    private static readonly Regex DummyMissingLevelNameParser =
        new (@"(?<hierarchyUniqueName>\[.*\])\.\[Missing level (?<levelNumber>\d*)\]$");

    private readonly ICubeDefinition _cubeDef;

    internal DummyMemberPropertyPopulator(ICubeDefinition cubeDef)
    {
        _cubeDef = cubeDef;
    }

    internal IPelvazoMemberProperty Populate(IPelvazoMemberProperty memberProperty)
    {
        var dummyPropertyLevel = GetDummyPropertyLevel(memberProperty);

        if (dummyPropertyLevel == null)
        {
            return memberProperty;
        }

        // Intrinsic properties skip the cube lookup and get a new property on the real level with
        // empty remaining strings.
        if (memberProperty.IsIntrinsicMemberProperty)
        {
            return new PelvazoMemberProperty(dummyPropertyLevel.UniqueName,
                memberProperty.PropertyName, "", "");
        }

        var realMemberProperty = _cubeDef.GetMemberProperty(dummyPropertyLevel.UniqueName, memberProperty.PropertyName);
        // If the cube has no property of that name on the level, the same kind of empty-string
        // property is built as a fallback.
        return realMemberProperty ??
               new PelvazoMemberProperty(dummyPropertyLevel.UniqueName, memberProperty.PropertyName, "", "");
    }

    private IPelvazoLevel? GetDummyPropertyLevel(IPelvazoMemberProperty memberProperty)
    {
        if (!CellSetResourceBackwardsCompatibility.IsDummyLevelUniqueName(memberProperty.LevelUniqueName))
        {
            return null;
        }

        var m = DummyMissingLevelNameParser.Match(memberProperty.LevelUniqueName);
        var hierarchyUniqueName = m.Groups["hierarchyUniqueName"].Value;
        var levelNumber = m.Groups["levelNumber"].Value.ToInt();

        // A null result here makes Populate return the original property.
        return _cubeDef.GetLevel(hierarchyUniqueName, levelNumber);
    }
}
