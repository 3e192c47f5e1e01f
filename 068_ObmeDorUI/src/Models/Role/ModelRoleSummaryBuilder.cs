/*
 * Builds the summary for a whole model role, in this order: an Enabled flag, a members category, a
 * warehouse options table, then every node the injected permissions builder yields. Members are
 * listed by friendly name with the name of their security provider, looked up through the
 * providers service. The warehouse rows depend on whether a SQL user is created. The stored
 * password is wrapped using the key provider before it goes into a password node. Build is an
 * iterator, so the lookups run only as the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;
using Pelvazo.Cryptography;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using RoleWarehouseOptionsText = ObmeDor.UI.Client.RoleResource.RoleWarehouseOptionsText;

namespace ObmeDor.UI.Models.Role
{
    public class ModelRoleSummaryBuilder : IModelRoleSummaryBuilder
    {
        private readonly IModelSecurityProviders _modelSecurityProviders;
        private readonly IModelRoleModelPermissionsSummaryBuilder _modelRoleModelPermissionsSummaryBuilder;
        private readonly IKeyProvider _keyProvider;

        public ModelRoleSummaryBuilder(IModelSecurityProviders modelSecurityProviders, IModelRoleModelPermissionsSummaryBuilder modelRoleModelPermissionsSummaryBuilder, IKeyProvider keyProvider)
        {
            _modelSecurityProviders = modelSecurityProviders;
            _modelRoleModelPermissionsSummaryBuilder = modelRoleModelPermissionsSummaryBuilder;
            _keyProvider = keyProvider;
        }

        public IEnumerable<ISummaryNode> Build(IModelRole item)
        {
            yield return new PropertyNode(RoleText.Enabled, new BooleanNode(item.IsEnabled));
            yield return new CategoryNode(RoleText.RoleMembers, RoleMembers(item));
            yield return new CategoryNode(RoleText.Warehouse, new TableNode(WarehouseOptions(item.WarehouseOptions)));
            // Permission nodes are appended flat after the role's own nodes, not nested under a
            // category.
            foreach (var s in _modelRoleModelPermissionsSummaryBuilder.Build(item.Permissions))
            {
                yield return s;
            }
        }

        private IEnumerable<ISummaryNode> RoleMembers(IModelRole role)
        {
            // All-member access takes precedence over the member list. With neither, the members
            // category has no children.
            if (role.AllMemberAccess)
            {
                yield return new ValueNode(RoleText.AllMemberAccess);
            }
            else if (role.Members.Any())
            {
                yield return new TableNode(role.Members.OrderBy(m=>m.FriendlyName).Select(RoleMember));
            }
        }

        private PropertyRowNode RoleMember(ModelRoleMember roleMember)
        {
            return new PropertyRowNode(roleMember.FriendlyName, new PropertyNode(RoleText.Provider, 
                                                                                 new ValueNode(GetSecurityProviderName(roleMember))));
        }

        private string GetSecurityProviderName(ModelRoleMember roleMember)
        {
            var securityProvider = _modelSecurityProviders.GetSecurityProvider(roleMember.Provider);
            // A null provider gives an empty name instead of an exception.
            return securityProvider?.Name ?? string.Empty;
        }

        private IEnumerable<PropertyRowNode> WarehouseOptions(IModelRoleWarehouseOptions options)
        {
            yield return new PropertyRowNode(RoleWarehouseOptionsText.CreateAdUsers, new BooleanNode(options.CreateAdUsers));
            yield return new PropertyRowNode(RoleWarehouseOptionsText.CreateSqlUser, new BooleanNode(options.CreateSqlUser));
            // SqlUser is read only when a SQL user is created; otherwise just the two flag rows
            // appear.
            if (options.CreateSqlUser)
            {
                // Shows the role-name label when the user name is derived from the role name, and
                // the specified label otherwise.
                yield return new PropertyRowNode(RoleWarehouseOptionsText.UserType, new ValueNode(options.SqlUser.IsUserNameFromRoleName
                                                                                          ? RoleWarehouseOptionsText.RoleName
                                                                                          : RoleWarehouseOptionsText.Specified));
                yield return new PropertyRowNode(RoleWarehouseOptionsText.UserName, new StringNode(options.SqlUser.UserName));
                // The password is wrapped in an EncryptedString built with the injected key
                // provider before it reaches the password node.
                yield return new PropertyRowNode(RoleWarehouseOptionsText.UserPassword, new PasswordNode(new EncryptedString(_keyProvider, options.SqlUser.Password)));
            }
        }
    }
}
