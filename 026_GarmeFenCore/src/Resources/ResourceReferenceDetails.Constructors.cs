using System;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources;

// The constructors of the reference details (the halves of these partial classes its callers construct them through).
public partial class NullResourceReferenceDetails<T>
{
    public NullResourceReferenceDetails(string resourceTypeName, LocalizableString name, string resourceFolderPath)
    {
        ResourceTypeName = resourceTypeName;
        Name = name;
        ResourceFolderPath = resourceFolderPath;
    }
}

public partial class SystemResourceReferenceDetails<T>
{
    public SystemResourceReferenceDetails(Guid id, LocalizableString name = null, string resourceTypeName = null)
    {
        Id = id;
        _name = name;
        _resourceTypeName = resourceTypeName;
    }
}
