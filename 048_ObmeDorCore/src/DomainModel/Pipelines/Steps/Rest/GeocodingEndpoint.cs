/*
 * Describes a geocoding REST step: the configured location column feeds the schema's one location
 * input, and its latitude and longitude outputs go to the two configured columns, with results
 * under a result table named "Geocoding".
 */
using System.Collections.Generic;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

public record GeocodingEndpoint(GeocodingConfiguration Configuration) : IRestEndpoint
{
    public string                           Endpoint    { get => GeocodingRestSchema.EndpointUrl;                                                                                                                                                                                       }
    /// <summary>
    /// Expression-bodied, so every read builds a fresh one-element list from the current
    /// Configuration.
    /// </summary>
    public IReadOnlyList<RestConfiguredInput> Inputs      => ([new RestConfiguredInput(GeocodingRestSchema.LocationInput, Configuration.LocationInput)]);
    /// <summary>
    /// Also rebuilt on each read; the entries are latitude first, then longitude.
    /// </summary>
    public IReadOnlyList<RestConfiguredOutput> Outputs     =>     ([
                   new RestConfiguredOutput(GeocodingRestSchema.LatitudeOutput,  Configuration.LatitudeOutputColumn),
                   new RestConfiguredOutput(GeocodingRestSchema.LongitudeOutput, Configuration.LongitudeOutputColumn)
               ]);
    /// <summary>
    /// A new id object is created on every access rather than cached.
    /// </summary>
    public ITableId                         ResultTable => new RestResultTableId("Geocoding");
}
