/*
 * Maps a dimension-permission cube member filter to and from its serialization model. Dimension,
 * hierarchy, unique and friendly names are copied unchanged in both directions.
 */
using System;

using Autofac.AttributeExtensions;

using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Registered as one shared instance under
    /// IModelRoleDimensionPermissionCubeMemberFilterConverter, the interface the dimension
    /// permission filter converter receives.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IModelRoleDimensionPermissionCubeMemberFilterConverter) })]
    public class ModelRoleDimensionPermissionCubeMemberFilterConverter :
        ReferenceTypeConverter
            <ModelRoleDimensionPermissionCubeMemberFilter, SRoleDimensionPermissionCubeMemberFilter>, 
        IModelRoleDimensionPermissionCubeMemberFilterConverter
    {
        protected override SRoleDimensionPermissionCubeMemberFilter ToSerializationModelWhenNotNull(ModelRoleDimensionPermissionCubeMemberFilter domainModel)
        {
            return new SRoleDimensionPermissionCubeMemberFilter
            {
                DimensionName = domainModel.DimensionName,
                HierarchyName = domainModel.HierarchyName,
                UniqueName = domainModel.UniqueName,
                FriendlyName = domainModel.FriendlyName
            };
        }

        // The serialization model carries no identifier. Each call therefore gives the filter a
        // fresh Guid, and converting the same SRoleDimensionPermissionCubeMemberFilter twice
        // yields two filters with different ids.
        protected override ModelRoleDimensionPermissionCubeMemberFilter ToDomainModelWhenNotNull(SRoleDimensionPermissionCubeMemberFilter serializationModel)
        {
            return new ModelRoleDimensionPermissionCubeMemberFilter(
                Guid.NewGuid(),
                serializationModel.DimensionName,
                serializationModel.HierarchyName,
                serializationModel.UniqueName,
                serializationModel.FriendlyName);
        }
    }
}
