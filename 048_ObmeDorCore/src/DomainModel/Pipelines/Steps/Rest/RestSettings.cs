#nullable enable
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// Settings of a REST step: which endpoint it calls and the configuration of each endpoint kind
/// (only the chosen kind's configuration is used, see RestSettingsExtensions.MatchConfiguration).
/// Written from its callers (the step, the converters and the commands that change it).
/// </summary>
public record RestSettings(
    RestEndpointType RestEndpointType,
    GeocodingConfiguration GeocodingConfiguration,
    SentimentAnalysisConfiguration SentimentAnalysisConfiguration,
    PIIDetectionConfiguration PIIDetectionConfiguration,
    EntityRecognitionConfiguration EntityRecognitionConfiguration,
    OpenAIConfiguration OpenAIConfiguration,
    CustomRestConfiguration CustomRestConfiguration) : IWarehouseTransformSettings
{
    /// <summary>
    /// A new step starts on geocoding, with every configuration at its starting values.
    /// </summary>
    public static RestSettings New() => new(
        RestEndpointType.Geocoding,
        GeocodingConfiguration.New(),
        SentimentAnalysisConfiguration.New(),
        PIIDetectionConfiguration.New(),
        EntityRecognitionConfiguration.New(),
        OpenAIConfiguration.New(),
        CustomRestConfiguration.New());

    /// <summary>
    /// A result table of its own for each new configuration that stores its results per step.
    /// </summary>
    internal static string NewResultTableName() => Guid.NewGuid().ToString("N");
}

public record GeocodingConfiguration(
    ILocalColumnReference? LocationInputColumn,
    RestOutputColumnConfiguration LatitudeOutputColumn,
    RestOutputColumnConfiguration LongitudeOutputColumn,
    string SubscriptionKey)
{
    public static GeocodingConfiguration New() => new(
        null,
        RestOutputColumnConfiguration.Default(GeocodingRestSchema.LatitudeOutput),
        RestOutputColumnConfiguration.Default(GeocodingRestSchema.LongitudeOutput),
        string.Empty);
}

public record PIIDetectionConfiguration(
    string ResultTableName,
    ILocalColumnReference? TextInputColumn,
    IReadOnlyList<PIICategory> PIICategories,
    RestOutputColumnConfiguration HasPIIOutputColumn,
    RestOutputColumnConfiguration RedactedOutputColumn,
    string LanguageServiceUrl,
    string SubscriptionKey)
{
    public static PIIDetectionConfiguration New() => new(
        RestSettings.NewResultTableName(),
        null,
        Array.Empty<PIICategory>(),
        RestOutputColumnConfiguration.Default(PIIDetectionRestSchema.HasPIIOutput),
        RestOutputColumnConfiguration.Default(PIIDetectionRestSchema.RedactedOutput),
        string.Empty,
        string.Empty);
}

public record EntityRecognitionConfiguration(
    string ResultTableName,
    ILocalColumnReference? TextInputColumn,
    IReadOnlyList<RecognisedEntity> Entities,
    string LanguageServiceUrl,
    string SubscriptionKey)
{
    public static EntityRecognitionConfiguration New() => new(
        RestSettings.NewResultTableName(),
        null,
        Array.Empty<RecognisedEntity>(),
        string.Empty,
        string.Empty);
}

/// <summary>
/// An entity the recognition step returns in an output column of its own.
/// </summary>
public record RecognisedEntity(
    EntityCategoryModel CategoryModel,
    RestOutputColumnConfiguration OutputColumnConfiguration)
{
    /// <summary>
    /// A new entity of the first category with no tags, in a new output column of the given name
    /// and id.
    /// </summary>
    public static RecognisedEntity New(string name, string columnId) => new(
        new EntityCategoryModel(
            default(EntityCategory),
            Array.Empty<NumericEntityTag>(),
            Array.Empty<TemporalEntityTag>(),
            Array.Empty<EventEntityTag>(),
            Array.Empty<LocationEntityTag>()),
        new RestOutputColumnConfiguration(new ColumnId(columnId), new DatabaseObjectName(new DisplayName(name))));
}

public record OpenAIConfiguration(
    string ResultTableName,
    OpenAIQueryModel Query,
    RestOutputColumnConfiguration ResponseOutputColumn,
    string SubscriptionKey)
{
    public static OpenAIConfiguration New() => new(
        RestSettings.NewResultTableName(),
        new OpenAIQueryModel(
            OpenAIQueryType.Simple,
            new OpenAIAdvancedQuery(string.Empty, string.Empty, Array.Empty<ILocalColumnReference?>()),
            new OpenAISimpleQuery(string.Empty, null, StringDataType.Max)),
        new RestOutputColumnConfiguration(ColumnId.New(), new DatabaseObjectName(new DisplayName("Response"))),
        string.Empty);
}

public record OpenAIQueryModel(
    OpenAIQueryType QueryType,
    OpenAIAdvancedQuery AdvancedQuery,
    OpenAISimpleQuery SimpleQuery);

public record OpenAIAdvancedQuery(
    string SystemPrompt,
    string Query,
    IReadOnlyList<ILocalColumnReference?> ParameterColumns);

public record OpenAISimpleQuery(
    string Question,
    ILocalColumnReference? Parameter,
    DataType OutputDataType);

public record CustomRestConfiguration(
    string ResultTableName,
    string Url,
    IReadOnlyList<CustomQueryParameter> QueryParameters,
    IReadOnlyList<CustomHeader> Headers,
    IReadOnlyList<ResponseConfiguration> ResponseOutputColumns)
{
    public static CustomRestConfiguration New() => new(
        RestSettings.NewResultTableName(),
        string.Empty,
        Array.Empty<CustomQueryParameter>(),
        Array.Empty<CustomHeader>(),
        Array.Empty<ResponseConfiguration>());
}

public record CustomQueryParameter(string Key, IQueryValue Value);

/// <summary>
/// A value of a custom query parameter: a literal or an input column
/// (QueryValueExtensions.Match dispatches on the kind).
/// </summary>
public interface IQueryValue
{
}

public record QueryLiteralValue(string Value) : IQueryValue;

public record QueryColumnValue(ILocalColumnReference? Column) : IQueryValue;

/// <summary>
/// An output column filled from the response at a JSON path.
/// </summary>
public record ResponseConfiguration(
    RestOutputColumnConfiguration Output,
    string JsonPath,
    DataType DataType);
