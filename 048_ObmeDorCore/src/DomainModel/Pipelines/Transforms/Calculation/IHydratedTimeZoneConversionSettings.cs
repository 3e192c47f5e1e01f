/*
 * Hydrated time zone conversion settings. They hold an input column, a source zone taken from that
 * column, a parameter or a fixed id, and a target zone taken from a parameter or a fixed id.
 */
using OneOf;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public interface IHydratedTimeZoneConversionSettings : IHydratedCalculationSettings
    {
        ILocalColumnReference InputColumn { get; set; }

        void UpdateInputColumnReference(IPipelineTableSchema preCalculationSchema);

        // `OneOf` with `Parameter` before `string` to prevent trying to parse a ParameterName as a BclTimeZoneId
        OneOf<InputColumnTimeZone, ParameterName, BclTimeZoneId> SourceTimeZoneId { get; set; }

        OneOf<ParameterName, BclTimeZoneId> TargetTimeZoneId { get; set; }

        /// <summary>
        /// Takes the input schema as well, because the source can be an input column's zone. The
        /// result is a Maybe, so it may hold no id.
        /// </summary>
        Maybe<BclTimeZoneId> ResolveSourceTimeZoneId(IPipelineTableSchema inputSchema, IParameterResolver parameters);

        Maybe<BclTimeZoneId> ResolveTargetTimeZoneId(IParameterResolver parameters);
    }
}
