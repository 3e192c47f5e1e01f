/*
 * Maps a calculation's time-zone source to a serialization record with a type tag and an optional
 * string value, and maps it back again. The source is one of three things: the input column's own
 * time zone, a parameter name, or a fixed time-zone id.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;
using InputColumnTimeZone = ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.InputColumnTimeZone;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(ICalculationTimeZoneSourceConverter) })]
    public class CalculationTimeZoneSourceConverter : ICalculationTimeZoneSourceConverter
    {
        public SCalculationTimeZoneSource ToSerializationModel(
            OneOf.OneOf<InputColumnTimeZone, ParameterName, BclTimeZoneId> domainModel)
        {
            // The input-column case carries no data, so only the type tag is written and Value is
            // left unset.
            return domainModel.Match(
                inputColumn => new SCalculationTimeZoneSource
                {
                    Type = SCalculationTimeZoneSourceType.InputColumn
                },
                parameter => new SCalculationTimeZoneSource
                {
                    Type = SCalculationTimeZoneSourceType.Parameter,
                    Value = (string)(TypedString)parameter
                },
                timeZoneId => new SCalculationTimeZoneSource
                {
                    Type = SCalculationTimeZoneSourceType.TimeZoneId,
                    Value = (string)(TypedString)timeZoneId
                });
        }

        public OneOf.OneOf<InputColumnTimeZone, ParameterName, BclTimeZoneId> ToDomainModel(
            SCalculationTimeZoneSource serializationModel)
        {
            // A null model gives a null Type, which matches no case and falls through to the
            // exception below.
            switch (serializationModel?.Type)
            {
                case SCalculationTimeZoneSourceType.InputColumn:
                    return new InputColumnTimeZone();
                case SCalculationTimeZoneSourceType.Parameter:
                    return new ParameterName(serializationModel.Value);
                case SCalculationTimeZoneSourceType.TimeZoneId:
                    return new BclTimeZoneId(serializationModel.Value);
            }

            // Reached for a null model or for a type tag with no case above.
            throw new ArgumentOutOfRangeException();
        }
    }
}
