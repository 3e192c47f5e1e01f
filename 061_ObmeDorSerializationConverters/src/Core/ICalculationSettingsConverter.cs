namespace ObmeDor.Serialization.Converters.Core;

using System;
using System.Linq;
using OneOf;
using GarmeFen.Core;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts ICalculationSettings to and from its serialization model SCalculation; implemented by <see cref="CalculationSettingsConverter"/>.
/// </summary>
public interface ICalculationSettingsConverter : ISerializationConverter<ICalculationSettings, SCalculation>
{
}
