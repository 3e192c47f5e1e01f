using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// The members a user stored for a picklist pipeline of a model.
    /// </summary>
    public class UserPicklist
    {
        public Guid SourcePipelineId { get; set; }

        /// <summary>The members' value type, stored as each row's PicklistDataType.</summary>
        public PicklistKind Kind { get; set; }

        public IReadOnlyList<PicklistMember> Members { get; set; } = Array.Empty<PicklistMember>();
    }

    /// <summary>One member of a picklist: its value and its caption.</summary>
    public class PicklistMember
    {
        public string Value { get; set; }

        public string Caption { get; set; }
    }
}
