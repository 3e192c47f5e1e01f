/*
 * Supplies the fixed column layout for a geocoding REST step. One input named location, typed by
 * the geocoding schema, is bound to the configured location column. Two outputs, latitude and
 * longitude, are read from the position in the JSON response and written to the configured output
 * columns.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    [SingleInstance]
    public class GeocodingColumnsProvider
    {
        public IReadOnlyList<RestInputMapping> GetMappedSourceColumns(GeocodingConfiguration configuration)
        {
            return new[]
            {
                new RestInputMapping("location", GeocodingRestSchema.LocationInputDataType, configuration.LocationInputColumn),
            };
        }

        public IReadOnlyList<RestOutput> GetOutputColumns(GeocodingConfiguration configuration)
        {
            // Both JSON paths index results[0], so only the first result in the response is
            // mapped.
            return new[]
            {
                new RestOutput(
                    "latitude",
                    GeocodingRestSchema.OutputDataType,
                    "$.response.results[0].position.lat",
                    configuration.LatitudeOutputColumn),

                new RestOutput(
                    "longitude",
                    GeocodingRestSchema.OutputDataType,
                    "$.response.results[0].position.lon",
                    configuration.LongitudeOutputColumn),
            };
        }
    }
}
