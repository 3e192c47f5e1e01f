using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Provides references for a model role.
    /// </summary>
    public class ModelRoleResourcePointersProvider
    {
        private ModelRoleResourceReferencesProvider _resourceReferencesProvider;

        /// <inheritdoc />
        public ModelRoleResourcePointersProvider(ModelRoleResourceReferencesProvider resourceReferencesProvider)
        {
            _resourceReferencesProvider = resourceReferencesProvider;
        }

        /// <summary>
        /// Gets a ist of <see cref="IResourcePointer"/> for a model role.
        /// </summary>
        /// <param name="role">model role resource pointer</param>
        /// <returns>list with resource pointers</returns>
        public IEnumerable<GarmeFen.Core.Resources.IResourcePointer> GetAllReferences(IModelRoleState role)
        {
            // Pipeline pointers come first, followed by the named-set references from the other
            // provider; duplicates are not removed.
            return role.Permissions.SchemaPermissions.Pipelines.Select(p => p.Pipeline).AsEnumerable<GarmeFen.Core.Resources.IResourcePointer>().Concat(_resourceReferencesProvider.GetAllReferences(role));
        }
    }
}
