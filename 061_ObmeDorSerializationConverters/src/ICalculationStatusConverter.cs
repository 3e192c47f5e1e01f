namespace ObmeDor.Serialization.Converters;

using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts CalculationStatus to and from its serialization model SCalculationStatus; implemented by <see cref="CalculationStatusConverter"/>.
/// </summary>
public interface ICalculationStatusConverter : ISerializationConverter<CalculationStatus, SCalculationStatus>
{
}
