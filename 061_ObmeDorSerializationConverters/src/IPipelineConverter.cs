namespace ObmeDor.Serialization.Converters;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IPipelineState to and from its serialization model SPipeline; implemented by <see cref="PipelineConverter"/>.
/// </summary>
public interface IPipelineConverter : ISerializationConverter<IPipelineState, SPipeline>
{
}
