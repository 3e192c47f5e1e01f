/*
 * Turns a REST step's settings into property rows for a summary view. MatchConfiguration
 * dispatches on the configuration kind to one builder per configuration type. Each builder yields
 * label and value rows, using the RestStepText labels, and adds optional rows only for values that
 * are set. Custom configurations produce no rows and throw instead. OpenAI summaries start with
 * the query type and then follow the simple or advanced query shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.UI.Models.Step.Rest;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    /// <summary>
    /// Registered as one shared instance; the class keeps no state, so a single instance serves all
    /// calls.
    /// </summary>
    [SingleInstance]
    public class RestStepPropertiesSummaryBuilder
    {
        public IEnumerable<PropertyRowNode> RestStepProperties(RestStepState step)
        {
            // Each handler takes its own configuration type and so must line up with
            // MatchConfiguration's parameters; the last one, for custom endpoints, throws
            // ArgumentOutOfRangeException named after RestEndpointType.
            return step.RestSettings.MatchConfiguration(GeocodingProperties,
                                                        SentimentAnalysisProperties,
                                                        PiiDetectionProperties,
                                                        EntityRecognitionProperties,
                                                        OpenAiDetectionProperties,
                                                        custom => throw new ArgumentOutOfRangeException(nameof(step.RestSettings.RestEndpointType)));
        }

        /// <summary>
        /// Yields no rows at all when no location column is chosen.
        /// </summary>
        private static IEnumerable<PropertyRowNode> GeocodingProperties(GeocodingConfiguration geocodingConfiguration)
        {
            if (geocodingConfiguration.LocationInputColumn != null)
            {
                yield return new PropertyRowNode(RestStepText.Geocoding_LocationColumn,
                                                 new ValueNode(geocodingConfiguration.LocationInputColumn!.Name));
            }
        }

        /// <summary>
        /// Always yields the category row and the service URL row, with the text column row first
        /// when that column has a name.
        /// </summary>
        private static IEnumerable<PropertyRowNode> PiiDetectionProperties(PIIDetectionConfiguration piiDetectionConfiguration)
        {
            // Both the column and its Name are checked because the row reads Name.Value; the label
            // reused here is the sentiment analysis text column label.
            if (piiDetectionConfiguration.TextInputColumn?.Name != null)
            {
                yield return new PropertyRowNode(RestStepText.SentimentAnalysis_TextColumn,
                                                 new ValueNode(piiDetectionConfiguration.TextInputColumn!.Name!.Value));
            }

            // An empty category list is shown as the single PIIDetection_All value rather than an
            // empty list; otherwise each category becomes a localized value in an inline list.
            if (piiDetectionConfiguration.PIICategories.Any())
            {
                yield return new PropertyRowNode(RestStepText.PIIDetection_PIICategory,
                                                 new InlineListNode(true, piiDetectionConfiguration.PIICategories.Select(p => new ValueNode(p.GetLocalized()))));
            }
            else
            {
                yield return new PropertyRowNode(RestStepText.PIIDetection_PIICategory,
                                                 new ValueNode(RestStepText.PIIDetection_All));
            }

            yield return new PropertyRowNode(RestStepText.SentimentAnalysis_LanguageServiceURL,
                                             new ValueNode(piiDetectionConfiguration.LanguageServiceUrl));
        }

        /// <summary>
        /// Built eagerly into a list: the query type row comes first, then the rows of the matching
        /// query shape; any query type other than Simple takes the advanced branch.
        /// </summary>
        private static IEnumerable<PropertyRowNode> OpenAiDetectionProperties(OpenAIConfiguration properties)
        {
            var result = new List<PropertyRowNode>
            {
                new PropertyRowNode(RestStepText.OpenAI_QueryType,
                                    new ValueNode(properties.Query.QueryType.GetLocalized()))
            };

            result.AddRange(properties.Query.QueryType == OpenAIQueryType.Simple
                                ? SimpleOpenAiDetectionProperties(properties)
                                : AdvancedOpenAiDetectionProperties(properties));

            return result;
        }

        private static IEnumerable<PropertyRowNode> SimpleOpenAiDetectionProperties(OpenAIConfiguration properties)
        {
            // Question and response data type rows always appear, and the input column row sits
            // between them only when a parameter is set; for example, a simple query without a
            // parameter yields two rows here, three with the query type row.
            yield return new PropertyRowNode(RestStepText.OpenAI_Question,
                                             new ValueNode(properties.Query.SimpleQuery!.Question));

            if (properties.Query.SimpleQuery!.Parameter != null)
            {
                yield return new PropertyRowNode(RestStepText.OpenAI_InputColumn,
                                                 new ValueNode(properties.Query.SimpleQuery.Parameter.Name));
            }

            yield return new PropertyRowNode(RestStepText.OpenAI_ResponseDataType,
                                             new ValueNode(properties.Query.SimpleQuery.OutputDataType.FriendlyName));
        }

        private static IEnumerable<PropertyRowNode> AdvancedOpenAiDetectionProperties(OpenAIConfiguration properties)
        {
            // Yields exactly two rows, system prompt then query, read from AdvancedQuery.
            yield return new PropertyRowNode(RestStepText.OpenAI_SystemPrompt,
                                             new ValueNode(properties.Query.AdvancedQuery!.SystemPrompt));

            yield return new PropertyRowNode(RestStepText.OpenAI_Query,
                                             new ValueNode(properties.Query.AdvancedQuery.Query));
        }

        private static IEnumerable<PropertyRowNode> EntityRecognitionProperties(EntityRecognitionConfiguration properties)
        {
            // Text column row only when a column is chosen; the service URL row is always present.
            if (properties.TextInputColumn != null)
            {
                yield return new PropertyRowNode(RestStepText.SentimentAnalysis_TextColumn,
                                                 new ValueNode(properties.TextInputColumn!.Name));
            }

            yield return new PropertyRowNode(RestStepText.EntityRecognition_LanguageServiceURL,
                                             new ValueNode(properties.LanguageServiceUrl));
        }

        private static IEnumerable<PropertyRowNode> SentimentAnalysisProperties(SentimentAnalysisConfiguration properties)
        {
            // Same shape as entity recognition, but with the sentiment analysis service URL label.
            if (properties.TextInputColumn != null)
            {
                yield return new PropertyRowNode(RestStepText.SentimentAnalysis_TextColumn,
                                                 new ValueNode(properties.TextInputColumn!.Name));
            }

            yield return new PropertyRowNode(RestStepText.SentimentAnalysis_LanguageServiceURL,
                                             new ValueNode(properties.LanguageServiceUrl));
        }
    }
}
