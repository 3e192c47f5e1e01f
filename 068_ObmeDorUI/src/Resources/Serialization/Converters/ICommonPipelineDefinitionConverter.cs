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
    /// Converts ICommonPipelineDefinitionState to and from its serialization model SerializationModel.SCommonPipelineDefinition; implemented by CommonPipelineDefinitionConverter.
    /// </summary>
    public interface ICommonPipelineDefinitionConverter : ISerializationConverter<ICommonPipelineDefinitionState, SerializationModel.SCommonPipelineDefinition>
    {
    }
}
