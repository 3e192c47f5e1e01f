/*
 * Declares an override for one dimension hierarchy: its id, localizable name and description,
 * ordered level names and default naturalness.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;


namespace ObmeDor.Core.Analytics
{

    public interface IHierarchyAnalyticsOverrides
    {
        HierarchyId Id { get; }
        LocalizableString Name { get; }
        LocalizableString Description { get; }
        IList<string> Levels { get; }
        bool NaturalByDefault { get; }

    }
}
