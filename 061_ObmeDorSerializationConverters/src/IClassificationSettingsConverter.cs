namespace ObmeDor.Serialization.Converters;

using NodaTime;
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

/// <summary>
/// Converts ClassificationSettings to and from its serialization model SClassificationSettings; implemented by <see cref="ClassificationSettingsConverter"/>.
/// </summary>
public interface IClassificationSettingsConverter : ISerializationConverter<ClassificationSettings, SClassificationSettings>
{
}
