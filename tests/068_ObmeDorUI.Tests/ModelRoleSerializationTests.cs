/*
 * Round-trips a model role through the role JSON serializer. The role holds one dimension
 * permission with a single cube-member filter, and the test checks that the role's id and the
 * filter's unique and friendly names come back unchanged.
 */
using System;
using System.Linq;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using ObmeDor.UI.Resources.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelRoleSerializationTests
    {
        // What a role resource stores and reads back: a dimension permission filtering on a cube member.
        [Fact]
        public void A_role_with_member_filters_saved_and_loaded_keeps_its_filters()
        {
            // Assigns a process-wide static key provider before any serialization call, so every
            // test running in the process sees it.
            Pelvazo.Cryptography.EncryptionSettingsProvider.KeyProvider = new Pelvazo.Cryptography.BasicKeyProvider("test key");
            var role = new ModelRoleState();
            var permission = new ModelRoleDimensionPermissions(new CubeDimensionId("Customer"), "Customer");
            // The first argument to SetFilterMembers is null here; after loading, only the filter
            // list is checked.
            permission.SetFilterMembers(null, new IModelRoleDimensionPermissionFilter[]
            {
                new ModelRoleDimensionPermissionCubeMemberFilter(Guid.NewGuid(), "Customer", "Country", "[Customer].[Country].&[DK]", "Denmark"),
            });
            ((ModelRoleModelPermissionsState)role.Permissions).AddDimensionPermission(permission);

            var serializer = ModelRoleJsonDataSerializer.Instance;
            var loaded = serializer.Deserialize(serializer.Serialize(role));

            Assert.Equal(role.Id, loaded.Id);
            var filters = loaded.Permissions.DimensionPermissions.Single().FilterMembers;
            // IsType requires the exact concrete filter class, so a load that produced another
            // IModelRoleDimensionPermissionFilter implementation fails here, before the name
            // checks run.
            var filter = Assert.IsType<ModelRoleDimensionPermissionCubeMemberFilter>(Assert.Single(filters));
            Assert.Equal("[Customer].[Country].&[DK]", filter.UniqueName);
            Assert.Equal("Denmark", filter.FriendlyName);
        }
    }
}
