/*
 * Decorates another roles provider so that the given role replaces any role with the same Id.
 * Matches are dropped, the role is appended last, and the list is rebuilt on every call. For
 * example, inner roles A, B, C with the role sharing B's Id give A, C, then the new role.
 */
using ObmeDor.Core.Security;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Helper {
    internal class RoleModelRolesProvider
        : IModelRolesProvider
    {
        private IModelRolesProvider _inner;
        private IModelRole _role;

        public RoleModelRolesProvider(
            IModelRolesProvider inner,
            IModelRole role)
        {
            _inner = inner;
            _role = role;
        }

        public IReadOnlyList<IModelRole> ModelRoles() =>
            _inner.ModelRoles()
                .Where(r => r.Id != _role.Id)
                .Append(_role)
                .ToArray();
    }
}
