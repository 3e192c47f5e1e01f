/*
 * Defines the columns of a sentiment analysis REST step. A single input named text, typed by the
 * sentiment schema, is taken from the configured text column. Four outputs share the schema's
 * output data type: the positive, neutral and negative confidence scores and the sentiment value.
 * Each is read by a JSON path and written to its own configured output column.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    [SingleInstance]
    public class SentimentAnalysisColumnsProvider
    {
        public IReadOnlyList<RestInputMapping> GetMappedSourceColumns(SentimentAnalysisConfiguration configuration)
        {
            return new[]
            {
                new RestInputMapping("text", SentimentAnalysisRestSchema.TextInputDataType, configuration.TextInputColumn)
            };
        }

        public IReadOnlyList<RestOutput> GetOutputColumns(SentimentAnalysisConfiguration sentimentAnalysisConfiguration)
        {
            // The list comes back in the order positive, neutral, negative, sentiment; only the
            // destination columns come from the configuration, the names and paths are fixed here.
            return new[]
            {
                new RestOutput("positive", SentimentAnalysisRestSchema.OutputDataType, "$.confidenceScores.positive", sentimentAnalysisConfiguration.PositiveOutputColumn),
                new RestOutput("neutral", SentimentAnalysisRestSchema.OutputDataType, "$.confidenceScores.neutral", sentimentAnalysisConfiguration.NeutralSentimentOutputColumn),
                new RestOutput("negative", SentimentAnalysisRestSchema.OutputDataType, "$.confidenceScores.negative", sentimentAnalysisConfiguration.NegativeSentimentOutputColumn),
                new RestOutput("sentiment", SentimentAnalysisRestSchema.OutputDataType, "$.sentiment", sentimentAnalysisConfiguration.SentimentOutputColumn)
            };
        }
    }
}
