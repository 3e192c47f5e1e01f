using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IModelRoleState to and from its serialization model SRole; implemented by ModelRoleConverter.
    /// </summary>
    public interface IModelRoleConverter : ISerializationConverter<IModelRoleState, SRole>
    {
    }
}
