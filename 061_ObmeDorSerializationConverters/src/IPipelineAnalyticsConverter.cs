namespace ObmeDor.Serialization.Converters;

using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IPipelineAnalytics to and from its serialization model SPipelineAnalytics; implemented by <see cref="PipelineAnalyticsConverter"/>.
/// </summary>
public interface IPipelineAnalyticsConverter : ISerializationConverter<IPipelineAnalytics, SPipelineAnalytics>
{
}
