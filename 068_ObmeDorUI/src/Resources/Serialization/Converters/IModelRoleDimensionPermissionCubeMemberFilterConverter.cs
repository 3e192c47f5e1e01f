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
    /// Converts ModelRoleDimensionPermissionCubeMemberFilter to and from its serialization model SRoleDimensionPermissionCubeMemberFilter; implemented by ModelRoleDimensionPermissionCubeMemberFilterConverter.
    /// </summary>
    public interface IModelRoleDimensionPermissionCubeMemberFilterConverter : ISerializationConverter<ModelRoleDimensionPermissionCubeMemberFilter, SRoleDimensionPermissionCubeMemberFilter>
    {
    }
}
