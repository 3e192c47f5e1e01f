namespace ObmeDor.Serialization.Converters;

using System;
using GarmeFen.Core;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;
using InputColumnTimeZone = ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.InputColumnTimeZone;

/// <summary>
/// Converts OneOf.OneOf<InputColumnTimeZone, ParameterName, BclTimeZoneId> to and from its serialization model SCalculationTimeZoneSource; implemented by <see cref="CalculationTimeZoneSourceConverter"/>.
/// </summary>
public interface ICalculationTimeZoneSourceConverter : ISerializationConverter<OneOf.OneOf<InputColumnTimeZone, ParameterName, BclTimeZoneId>, SCalculationTimeZoneSource>
{
}
