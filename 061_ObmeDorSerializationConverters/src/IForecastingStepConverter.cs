namespace ObmeDor.Serialization.Converters;

using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SerializationModel;
using Pelvazo.Text;
using Pelvazo.Utilities;

/// <summary>
/// Converts ForecastingStepState to and from its serialization model SForecastingStep; implemented by <see cref="ForecastingStepConverter"/>.
/// </summary>
public interface IForecastingStepConverter : ISerializationConverter<ForecastingStepState, SForecastingStep>
{
}
