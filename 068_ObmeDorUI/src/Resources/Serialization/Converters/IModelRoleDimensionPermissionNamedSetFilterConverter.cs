using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ModelRoleDimensionPermissionNamedSetFilter to and from its serialization model SRoleDimensionPermissionNamedSetFilter; implemented by ModelRoleDimensionPermissionNamedSetFilterConverter.
    /// </summary>
    public interface IModelRoleDimensionPermissionNamedSetFilterConverter : ISerializationConverter<ModelRoleDimensionPermissionNamedSetFilter, SRoleDimensionPermissionNamedSetFilter>
    {
    }
}
