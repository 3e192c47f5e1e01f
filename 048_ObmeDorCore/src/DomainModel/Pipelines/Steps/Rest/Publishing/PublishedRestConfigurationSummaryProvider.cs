/*
 * Builds a publishable summary of a REST step's settings, picking the summary record by which
 * configuration variant the settings match. Enum lists become their member names, while entities,
 * custom query parameters and response columns go through small static helpers. The geocoding and
 * sentiment analysis branches yield an empty summary.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;

[SingleInstance(As = new []{ typeof(IPublishedRestConfigurationSummaryProvider) })]
public class PublishedRestConfigurationSummaryProvider : IPublishedRestConfigurationSummaryProvider
{
    // Each lambda handles one configuration variant. The OpenAI branch matches again on its query,
    // so advanced queries keep the query and system prompt, and simple ones keep the question and
    // output data type.
    public IPublishedRestConfigurationSummary SummariesPublishableConfiguration(RestSettings settings)
        => settings.MatchConfiguration<IPublishedRestConfigurationSummary>(
            geocoding => new UnchangingRestConfigurationSummary(),
            sentimentAnalysis => new UnchangingRestConfigurationSummary(),
            piiDetection => new PIIDetectionRestConfigurationSummary(SummarizeEnum(piiDetection.PIICategories)),
            entityRecognition => new EntityRecognitionRestConfigurationSummary(entityRecognition
                .Entities
                .Select(SummarizeEntity)
                .ToList()),
            openAI => openAI
                .Query
                .MatchQuery<IPublishedRestConfigurationSummary>(
                    advanced => new OpenAIAdvancedConfigurationSummary(advanced.Query, advanced.SystemPrompt),
                    simple => new OpenAISimpleConfigurationSummary(simple.Question, simple.OutputDataType)
                ),
            custom => new CustomRestConfigurationSummary(custom.Url,
                custom.QueryParameters.Select(SummarizeQueryParameter).ToList(),
                custom.ResponseOutputColumns.Select(SummarizeResponse).ToList()
            )
        );

    private static RecognizedEntitySummary SummarizeEntity(RecognisedEntity ent)
        => new(ent.CategoryModel.Category.ToString(),
            SummarizeEnum(ent.CategoryModel.NumericTags),
            SummarizeEnum(ent.CategoryModel.TemporalTags),
            SummarizeEnum(ent.CategoryModel.EventTags),
            SummarizeEnum(ent.CategoryModel.LocationTags)
        );

    // A literal value is summarised as its text. A column-bound value becomes null, so for it the
    // summary keeps only the key.
    private static CustomRestQueryParametersSummary SummarizeQueryParameter(CustomQueryParameter queryParameter)
        => new(queryParameter.Key,
            queryParameter.Value.Match(literal => literal.Value, column => null)
        );
    
    // Pairs the output column's database name with the JSON path read into it.
    private static CustomRestResponseSummary SummarizeResponse(ResponseConfiguration response)
        => new(response.Output.Name.Database, 
            response.JsonPath
        );

    // Keeps input order and maps each value through ToString; an empty list gives an empty list.
    private static IReadOnlyList<string> SummarizeEnum<T>(IReadOnlyList<T> values)
        where T : Enum
        => values.Select(category => category.ToString()).ToList();
}

/// <summary>
/// Carries no data; the geocoding and sentiment analysis branches return it, so they publish no
/// settings.
/// </summary>
internal record UnchangingRestConfigurationSummary : IPublishedRestConfigurationSummary
{
}

internal record PIIDetectionRestConfigurationSummary(IReadOnlyList<string> PIICategories) 
    : IPublishedRestConfigurationSummary
{ 
}

internal record EntityRecognitionRestConfigurationSummary(IReadOnlyList<RecognizedEntitySummary> Entities) 
    : IPublishedRestConfigurationSummary
{ 
}
