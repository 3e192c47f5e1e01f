using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Security;
using ObmeDor.UI.DataSource;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    ///     Provides model role references.
    /// </summary>
    public class ModelRoleResourceReferencesProvider
    {
        /// <summary>
        ///     Gets a list of <see cref="IResourcePointer"/> for a model role.
        /// </summary>
        /// <param name="role">model role resource pointer</param>
        /// <returns>list with resource pointers</returns>
        public IEnumerable<IResourceReference> GetAllReferences(IModelRoleState role)
        {
            // Only named-set filters produce references; other filter kinds on a dimension
            // permission are skipped.
            return role.Permissions.DimensionPermissions.SelectMany(d => d.FilterMembers.OfType<ModelRoleDimensionPermissionNamedSetFilter>().Select(v => (IResourceReference)v.NamedSetReference));
        }
    }
}
