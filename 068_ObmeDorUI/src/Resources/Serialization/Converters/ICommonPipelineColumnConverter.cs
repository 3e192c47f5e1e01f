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
    /// Converts CommonPipelineColumn to and from its serialization model SerializationModel.SCommonPipelineColumn; implemented by CommonPipelineColumnConverter.
    /// </summary>
    public interface ICommonPipelineColumnConverter : ISerializationConverter<CommonPipelineColumn, SerializationModel.SCommonPipelineColumn>
    {
    }
}
