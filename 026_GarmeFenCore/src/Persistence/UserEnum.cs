using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// Defines an enumeration defined by the user and used within one or more 
    /// data packages.
    /// </summary>
    /// 
    public record UserEnum(Guid SourcePipelineId, EnumType DataType, IReadOnlyList<UserEnumMember> Members)
    {

    }

    /// <summary>
    /// Defines a member of a user defined enumeration.
    /// </summary>
    public record UserEnumMember(string Value, string Caption)
    {
    }
}
