/*
 * Exposes a role's schema permissions to the client, reading and writing AllAccess straight
 * through to the wrapped permissions object.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Models.Role
{
    [UsedInTypeScript]
    public class ModelRoleSchemaPermissionsViewModel
    {
        private readonly IModelRoleSchemaPermissions _permissions;

        public ModelRoleSchemaPermissionsViewModel(IModelRoleSchemaPermissions permissions)
        {
            _permissions = permissions;
        }

        public bool AllAccess
        {
            get => _permissions.AllAccess;
            set => _permissions.AllAccess = value;
        }

        /// <summary>
        /// Recomputed on every read: each module is cast to string and copied into a fresh list.
        /// </summary>
        public IReadOnlyList<string> Modules => _permissions.Modules.Select(m => (string)m).ToList();
    }
}
