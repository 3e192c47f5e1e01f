namespace ObmeDor.Serialization.Converters;

using System;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts IUserPipelineIndex to and from its serialization model SPipelineIndex; implemented by <see cref="PipelineIndexConverter"/>.
/// </summary>
public interface IPipelineIndexConverter : ISerializationConverter<IUserPipelineIndex, SPipelineIndex>
{
}
