/*
 * Holds the fixed settings that geocoding steps share: a batch endpoint called in groups of up to
 * 100, one location input, and latitude and longitude outputs read back by JSON path. The two
 * mapping methods pair these fixed descriptors with the columns chosen in a
 * GeocodingConfiguration, so the schema stays the same across steps and only the bound columns
 * vary.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// Fixed REST schema used by geocoding steps: endpoint, batching, result paths and the
/// input and output columns of the shared result table.
/// </summary>
public static class GeocodingRestSchema
{
  public const string EndpointUrl = "https://atlas.microsoft.com/search/address/batch/sync/json";
  public const int BatchSize = 100;
  public const string BatchesLocator = "$.batchItems[*]";
  /// <summary>
  /// Only the first result of each item is read, so any further candidate matches are ignored.
  /// </summary>
  public const string LatitudeResultPath = "$.response.results[0].position.lat";
  public const string LongitudeResultPath = "$.response.results[0].position.lon";

  public static readonly RestResultInput LocationInput = new RestResultInput("location", StringDataType.Max);
  public static readonly RestResultOutput LatitudeOutput = new RestResultOutput("latitude", new NumericDataType());
  public static readonly RestResultOutput LongitudeOutput = new RestResultOutput("longitude", new NumericDataType());

  public static readonly IReadOnlyList<RestResultInput> Inputs = [LocationInput];
  public static readonly IReadOnlyList<RestResultOutput> Outputs = [LatitudeOutput, LongitudeOutput];

  /// <summary>
  /// A new id is built on each access, always with the same name.
  /// </summary>
  public static RestResultTableId SharedResultTable => new RestResultTableId("Geocoding");

  public static IReadOnlyList<RestInputMapping> GetMappedInputs(GeocodingConfiguration configuration) =>
      [new RestInputMapping(LocationInput, configuration.LocationInputColumn)];

  public static IReadOnlyList<RestOutputMapping> GetMappedOutputs(GeocodingConfiguration configuration) =>
      [
        new RestOutputMapping(LatitudeOutput, configuration.LatitudeOutputColumn),
        new RestOutputMapping(LongitudeOutput, configuration.LongitudeOutputColumn),
      ];
}
