/*
 * Answers, for a REST step's settings, which result inputs and outputs the chosen service exposes
 * and which of them the step maps. Every method dispatches through MatchConfiguration to a
 * per-service schema class, one branch per endpoint type. Geocoding, sentiment analysis and PII
 * detection use fixed lists for the full schema, entity recognition has fixed inputs but
 * configuration-dependent outputs, and OpenAI and custom endpoints derive both from their
 * configuration.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    /// <summary>
    /// Registered with Autofac as one shared instance; it keeps no fields, so every caller sees the
    /// same answers for the same settings.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRestSchemaProvider) })]
    public class RestSchemaProvider : IRestSchemaProvider
    {
        public RestResultSchema GetResultTableSchema(RestSettings restSettings) => 
            restSettings.MatchConfiguration(
                geocoding: _ => new RestResultSchema(GeocodingRestSchema.Inputs, GeocodingRestSchema.Outputs),
                sentimentAnalysis: _ => new RestResultSchema(SentimentAnalysisRestSchema.Inputs, SentimentAnalysisRestSchema.Outputs),
                piiDetection: _ => new RestResultSchema(PIIDetectionRestSchema.Inputs, PIIDetectionRestSchema.Outputs),
                entityRecognition: entityRecognition => new RestResultSchema(EntityRecognitionRestSchema.Inputs, EntityRecognitionRestSchema.GetOutputs(entityRecognition)),
                openAI: openAI => new RestResultSchema(OpenAIRestSchema.GetInputs(openAI), OpenAIRestSchema.GetOutputs(openAI)),
                custom: custom => new RestResultSchema(CustomRestSchema.GetInputs(custom), CustomRestSchema.GetOutputs(custom)));

        // Each branch passes the endpoint's configuration object to its schema class, which
        // returns the mappings.
        public IReadOnlyList<RestInputMapping> GetMappedInputs(RestSettings restSettings) => 
            restSettings.MatchConfiguration(
                geocoding: GeocodingRestSchema.GetMappedInputs,
                sentimentAnalysis: SentimentAnalysisRestSchema.GetMappedInputs,
                piiDetection: PIIDetectionRestSchema.GetMappedInputs,
                entityRecognition: EntityRecognitionRestSchema.GetMappedInputs,
                openAI: OpenAIRestSchema.GetMappedInputs,
                custom: CustomRestSchema.GetMappedInputs);

        public IReadOnlyList<RestOutputMapping> GetMappedOutputs(RestSettings restSettings) => 
            restSettings.MatchConfiguration(
                geocoding: GeocodingRestSchema.GetMappedOutputs,
                sentimentAnalysis: SentimentAnalysisRestSchema.GetMappedOutputs,
                piiDetection: PIIDetectionRestSchema.GetMappedOutputs,
                entityRecognition: EntityRecognitionRestSchema.GetMappedOutputs,
                openAI: OpenAIRestSchema.GetMappedOutputs,
                custom: CustomRestSchema.GetMappedOutputs);
    }
}
