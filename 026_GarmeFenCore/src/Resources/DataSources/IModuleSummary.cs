/*
 * Defines a read-only summary contract made up of a name, a boolean flag and two string lists.
 */
using System.Collections.Generic;
namespace GarmeFen.Core.Resources.DataSources;

public interface IModuleSummary
{
    string                      Name                 { get; }
    bool                        ShowInDimensionBrowser { get; }
    /// <summary>
    /// Exposed as read-only lists, so callers cannot add entries through this interface.
    /// </summary>
    IReadOnlyList<string>       Dimensions           { get; }
    IReadOnlyList<string>       MeasureGroups        { get; }
}
