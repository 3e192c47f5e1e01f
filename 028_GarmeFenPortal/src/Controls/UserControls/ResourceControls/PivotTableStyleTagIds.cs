/*
 * Holds three fixed identifier strings for pivot table style tags and exposes them as one
 * sequence.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public static class PivotTableStyleTagIds
{
    public const string BaseStyles = "EF058A5E-FC3C-4155-BD0F-896532134929";
    public const string ResourceStyles = "2B9BE083-54AA-4A02-BDE9-5D585BB6332F";
    public const string RenderedStyles = "E3059D99-E05F-453E-93B9-46D762D7DE39";

    /// <summary>
    /// Yields the ids lazily in the order base, resource, rendered; each enumeration restarts from
    /// the first.
    /// </summary>
    public static IEnumerable<string> All
    {
        get
        {
            yield return BaseStyles;
            yield return ResourceStyles;
            yield return RenderedStyles;
        }
    }
}
