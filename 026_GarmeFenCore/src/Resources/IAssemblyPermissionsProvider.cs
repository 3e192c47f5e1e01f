/*
 * Lists IPermissionActionInfo entries through the PermissionTypes property.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    public interface IAssemblyPermissionsProvider
    {
        IEnumerable<IPermissionActionInfo> PermissionTypes { get; }
    }
}
