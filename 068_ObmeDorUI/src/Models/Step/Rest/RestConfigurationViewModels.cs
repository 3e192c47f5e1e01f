using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.Step.Rest;

// Written from their one caller, RestStepViewModel, which builds one of each per endpoint kind
// from the step's RestSettings. Subscription keys never leave the server: only whether one is set.

[UsedInTypeScript]
public record GeocodingConfigurationViewModel(ColumnReferenceViewModel? LocationInputColumn, bool HasSubscriptionKey);

[UsedInTypeScript]
public record SentimentAnalysisConfigurationViewModel(ColumnReferenceViewModel? TextInputColumn, string LanguageServiceUrl, bool HasSubscriptionKey);

[UsedInTypeScript]
public record PIIDetectionConfigurationViewModel(
    ColumnReferenceViewModel? TextInputColumn,
    IReadOnlyList<PIIViewModelCategory> PIICategories,
    string LanguageServiceUrl,
    bool HasSubscriptionKey);

[UsedInTypeScript]
public record EntityRecognitionConfigurationViewModel(
    ColumnReferenceViewModel? TextInputColumn,
    IReadOnlyList<EntityRecognitionEntityViewModel> Entities,
    string LanguageServiceUrl,
    bool HasSubscriptionKey);

/// <summary>
/// A recognised entity: the output column it fills and its category with tags.
/// </summary>
[UsedInTypeScript]
public record EntityRecognitionEntityViewModel(string OutputColumnId, EntityRecognitionCategoryViewModel Category);

[UsedInTypeScript]
public record OpenAIConfigurationViewModel(
    OpenAIQueryViewModelType QueryType,
    OpenAIAdvancedQueryViewModel AdvancedQuery,
    OpenAISimpleQueryViewModel SimpleQuery,
    bool HasSubscriptionKey);

[UsedInTypeScript]
public record OpenAIAdvancedQueryViewModel(string SystemPrompt, string Query, IEnumerable<ColumnReferenceViewModel?> ParameterColumns);

[UsedInTypeScript]
public record OpenAISimpleQueryViewModel(string Question, ColumnReferenceViewModel? Parameter, DataTypeViewModel OutputDataType);

[UsedInTypeScript]
public record CustomRestConfigurationViewModel(
    string Url,
    IEnumerable<RestQueryParameterViewModel> QueryParameters,
    IEnumerable<HeaderViewModel> Headers,
    IEnumerable<ResponseConfigurationViewModel> ResponseOutputColumns);

/// <summary>
/// A query parameter: a literal Value, or (ValueType Column) the input column in Column.
/// </summary>
[UsedInTypeScript]
public record RestQueryParameterViewModel(string Key, QueryValueType ValueType, string Value, ColumnReferenceViewModel? Column);

/// <summary>
/// An output column filled from the response at a JSON path.
/// </summary>
[UsedInTypeScript]
public record ResponseConfigurationViewModel(string OutputColumnId, string Name, string JsonPath, DataTypeViewModel DataType);
