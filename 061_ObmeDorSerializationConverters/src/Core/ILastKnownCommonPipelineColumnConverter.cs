namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts CommonPipelineColumn to and from its serialization model SCdmColumn; implemented by <see cref="LastKnownCommonPipelineColumnConverter"/>.
/// </summary>
public interface ILastKnownCommonPipelineColumnConverter : ISerializationConverter<CommonPipelineColumn, SCdmColumn>
{
}
