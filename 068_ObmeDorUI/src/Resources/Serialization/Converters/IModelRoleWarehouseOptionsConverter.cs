using System;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Security;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ObmeDor.Core.Security.IModelRoleWarehouseOptionsState to and from its serialization model ObmeDor.SerializationModel.SRoleWarehouseOptions; implemented by ModelRoleWarehouseOptionsConverter.
    /// </summary>
    public interface IModelRoleWarehouseOptionsConverter : ISerializationConverter<ObmeDor.Core.Security.IModelRoleWarehouseOptionsState, ObmeDor.SerializationModel.SRoleWarehouseOptions>
    {
    }
}
