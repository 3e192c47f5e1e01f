/*
 * Read-only snapshot of a role. It holds the id, the name, the everyone flag and the string lists
 * passed in for users, modules, dimensions, dynamic-permission dimensions and measure groups.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources.DataSources
{
    public class RoleSummary : IRoleSummary
    {
        public RoleSummary(Guid id, string name, bool includesEveryone, IReadOnlyList<string> users, IReadOnlyList<string> modules, IReadOnlyList<string> dimensions, IReadOnlyList<string> dimensionsWithDynamicPermissions, IReadOnlyList<string> measureGroups)
        {
            Id = id;
            Name = name;
            IncludesEveryone = includesEveryone;
            Users = users;
            Modules = modules;
            Dimensions = dimensions;
            // Only this list gets a default: a null argument becomes an empty list. The other
            // lists are stored exactly as passed, including null.
            DimensionsWithDynamicPermissions = dimensionsWithDynamicPermissions ?? new List<string>();
            MeasureGroups = measureGroups;
        }

        public Guid Id { get; }
        public string Name { get; }
        public bool IncludesEveryone { get; }
        public IReadOnlyList<string> Users { get; }
        public IReadOnlyList<string> Modules { get; }
        public IReadOnlyList<string> Dimensions { get; }
        public IReadOnlyList<string> DimensionsWithDynamicPermissions { get; }
        public IReadOnlyList<string> MeasureGroups { get; }
    }
}
