/*
 * Chooses the validation rules for a REST step according to which service its configuration
 * targets. GetRules dispatches through MatchConfiguration to one builder per service. Most
 * builders yield, in order, checks that the input text or location column is selected, resolves in
 * the input schema and has an allowed type. Checks on service settings such as subscription keys
 * follow. Custom configurations get no rules, and the OpenAI rules depend on whether the query is
 * advanced or simple.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Validation.Transform.Rest;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
  [SingleInstance]
  internal class RestRuleSet : IRestRuleSet
  {
    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, RestSettings restSettings, Pipelines.Results.IPipelineTableSchema inputSchema)
    {
      // Each lambda handles one configuration kind; the custom branch returns an empty collection
      // expression, so a custom REST step produces no errors from this set.
      return restSettings.MatchConfiguration(
        geocoding => GetGeocodingRuleSet(validationContext, geocoding, inputSchema),
        sentimentAnalysis => GetSentimentAnalysisRuleSet(validationContext, sentimentAnalysis, inputSchema),
        piiDetection => GetPIIDetectionRuleSet(validationContext, piiDetection, inputSchema),
        entityRecognition => GetEntityRecognitionRuleSet(validationContext, entityRecognition, inputSchema),
        openAI => GetOpenAIRuleSet(validationContext, openAI, inputSchema),
        custom => []);
    }

    /// <summary>
    /// Iterator method: rules are created only as the caller enumerates, and enumerating again
    /// builds fresh instances. Geocoding gets four rules and, unlike the language services, no
    /// service URL check.
    /// </summary>
    private static IEnumerable<IValidationRule> GetGeocodingRuleSet(
      ValidationContext validationContext,
      GeocodingConfiguration configuration,
      Pipelines.Results.IPipelineTableSchema inputSchema)
    {
      yield return new RestGeocodingLocationColumnIsSelectedValidationRule(
        validationContext,
        configuration);

      yield return new RestGeocodingLocationColumnIsResolvableValidationRule(
        validationContext,
        configuration,
        inputSchema);

      yield return new RestGeocodingLocationColumnIsValidDataTypeValidationRule(
        validationContext,
        configuration,
        inputSchema);

      yield return new RestGeocodingSubscriptionKeyIsNotEmptyValidationRule(
        validationContext,
        configuration);
    }

    /// <summary>
    /// Runs the same three column checks as geocoding, then requires both the language service URL
    /// and the subscription key, for five rules.
    /// </summary>
    private static IEnumerable<IValidationRule> GetSentimentAnalysisRuleSet(
      ValidationContext validationContext,
      SentimentAnalysisConfiguration configuration,
      Pipelines.Results.IPipelineTableSchema inputSchema)
    {
      yield return new RestSentimentAnalysisTextColumnIsSelectedValidationRule(
        validationContext,
        configuration);

      yield return new RestSentimentAnalysisTextColumnIsResolvableValidationRule(
        validationContext,
        configuration,
        inputSchema);

      yield return new RestSentimentAnalysisTextColumnIsValidDataTypeValidationRule(
        validationContext,
        configuration,
        inputSchema);

      yield return new RestSentimentAnalysisLanguageServiceUrlIsNotEmptyValidationRule(
        validationContext,
        configuration);

      yield return new RestSentimentAnalysisSubscriptionKeyIsNotEmptyValidationRule(
        validationContext,
        configuration);
    }

    /// <summary>
    /// Has the same shape as the sentiment analysis set, using PII detection rule types.
    /// </summary>
    private static IEnumerable<IValidationRule> GetPIIDetectionRuleSet(
      ValidationContext validationContext,
      PIIDetectionConfiguration configuration,
      Pipelines.Results.IPipelineTableSchema inputSchema)
    {
      yield return new RestPIIDetectionTextColumnIsSelectedValidationRule(
        validationContext,
        configuration);

      yield return new RestPIIDetectionTextColumnIsResolvableValidationRule(
        validationContext,
        configuration,
        inputSchema);

      yield return new RestPIIDetectionTextColumnIsValidDataTypeValidationRule(
        validationContext,
        configuration,
        inputSchema);

      yield return new RestPIIDetectionLanguageServiceUrlIsNotEmptyValidationRule(
        validationContext,
        configuration);

      yield return new RestPIIDetectionSubscriptionKeyIsNotEmptyValidationRule(
        validationContext,
        configuration);
    }

    /// <summary>
    /// Adds RestEntityRecognitionHasEntitiesValidationRule as a sixth rule after the five checks
    /// shared with the other language services.
    /// </summary>
    private static IEnumerable<IValidationRule> GetEntityRecognitionRuleSet(
      ValidationContext validationContext,
      EntityRecognitionConfiguration configuration,
      Pipelines.Results.IPipelineTableSchema inputSchema)
    {
      yield return new RestEntityRecognitionTextColumnIsSelectedValidationRule(
        validationContext,
        configuration);

      yield return new RestEntityRecognitionTextColumnIsResolvableValidationRule(
        validationContext,
        configuration,
        inputSchema);

      yield return new RestEntityRecognitionTextColumnIsValidDataTypeValidationRule(
        validationContext,
        configuration,
        inputSchema);

      yield return new RestEntityRecognitionLanguageServiceUrlIsNotEmptyValidationRule(
        validationContext,
        configuration);

      yield return new RestEntityRecognitionSubscriptionKeyIsNotEmptyValidationRule(
        validationContext,
        configuration);

      yield return new RestEntityRecognitionHasEntitiesValidationRule(
        validationContext,
        configuration);
    }

    private static IEnumerable<IValidationRule> GetOpenAIRuleSet(
      ValidationContext validationContext,
      OpenAIConfiguration configuration,
      Pipelines.Results.IPipelineTableSchema inputSchema)
    {
      // Built as an array rather than yielded, with the subscription key rule first and then the
      // spread of whichever list MatchQuery returns. An advanced query adds a non-empty query
      // check and a check that all parameters are selected, which is given inputSchema, for three
      // rules. A simple query adds a question check plus the selected, resolvable and allowed-type
      // text column checks, for five rules.
      IValidationRule[] queryRules =
        [
          new RestOpenAISubscriptionKeyIsNotEmptyValidationRule(validationContext, configuration),
          .. configuration.Query.MatchQuery(
            advanced => new IValidationRule[]
            {
              new RestOpenAIQueryIsNotEmptyValidationRule(
                validationContext,
                advanced),
              new RestOpenAIAllParametersAreSelectedValidationRule(
                validationContext,
                advanced,
                inputSchema)
            },
            simple => new IValidationRule[]
            {
              new RestOpenAIQuestionIsNotEmptyValidationRule(
                validationContext,
                simple),
              new RestOpenAITextColumnIsSelectedValidationRule(
                validationContext,
                simple),
              new RestOpenAITextColumnIsResolvableValidationRule(
                validationContext,
                simple,
                inputSchema),
              new RestOpenAITextColumnIsValidDataTypeValidationRule(
                validationContext,
                simple,
                inputSchema)
            })
        ];
      // Because it is an array, the caller gets the same rule instances on every enumeration,
      // unlike the yielded builders.
      return queryRules;
    }
  }
}
