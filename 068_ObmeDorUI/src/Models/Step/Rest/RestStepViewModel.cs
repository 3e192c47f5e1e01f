/*
 * Exposes a REST pipeline step to the UI by turning the step's REST settings into one view model
 * per service configuration. Each public property rebuilds its view model from the current
 * settings on every read, so nothing is cached and later changes to the step show up on the next
 * read. The factory methods map input columns into column reference view models and convert domain
 * enums by name. For the subscription key, they pass the result of IsNotEmpty instead of the key
 * itself. Only the custom REST factory reads the field directly; the others receive their settings
 * object as an argument.
 */
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.UI.Models.Shared;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Step.Rest
{
    [UsedInTypeScript]
    public class RestStepViewModel : StepViewModel
    {
        /// <summary>
        /// Holds the same step that is passed to the base constructor, typed as IRestStep so
        /// RestSettings can be reached without a cast.
        /// </summary>
        private IRestStep restStep;

        public RestStepViewModel(IRestStep step) : base(step)
        {
            restStep = step;
        }

        public override StepType Kind => StepType.Rest;

        /// <summary>
        /// Recomputed through the helper on every read, so it always follows the step's current
        /// endpoint type.
        /// </summary>
        public RestEndpointViewType EndpointType => RestEndpointViewTypeHelper.FromEndpointType(restStep.RestSettings.RestEndpointType);

        /// <summary>
        /// Every configuration property is built from its own settings object whatever the endpoint
        /// type is. The factories dereference that object without a null check, so reading a
        /// property requires its configuration to be non-null.
        /// </summary>
        public GeocodingConfigurationViewModel GeocodingConfiguration => CreateGeocodingConfigurationViewModel(restStep.RestSettings.GeocodingConfiguration);

        public SentimentAnalysisConfigurationViewModel SentimentAnalysisConfiguration => CreateSentimentAnalysisConfigurationViewModel(restStep.RestSettings.SentimentAnalysisConfiguration);

        public PIIDetectionConfigurationViewModel PIIDetectionConfiguration => CreatePIIDetectionConfigurationViewModel(restStep.RestSettings.PIIDetectionConfiguration);

        public EntityRecognitionConfigurationViewModel EntityRecognitionConfiguration => CreateEntityRecognitionConfigurationViewModel(restStep.RestSettings.EntityRecognitionConfiguration);

        public OpenAIConfigurationViewModel OpenAIConfiguration => CreateOpenAIConfigurationViewModel(restStep.RestSettings.OpenAIConfiguration);

        public CustomRestConfigurationViewModel CustomRestConfiguration => CreateCustomRestConfigurationViewModel();

        private GeocodingConfigurationViewModel CreateGeocodingConfigurationViewModel(GeocodingConfiguration geocodingConfiguration)
        {
            // The null-conditional means a missing location column yields a null column reference
            // instead of a call to Safe.
            return new GeocodingConfigurationViewModel(geocodingConfiguration.LocationInputColumn?.Safe(i => new ColumnReferenceViewModel(i)),
                                                       geocodingConfiguration.SubscriptionKey.IsNotEmpty());
        }

        private SentimentAnalysisConfigurationViewModel CreateSentimentAnalysisConfigurationViewModel(SentimentAnalysisConfiguration restSettingsSentimentAnalysisConfiguration)
        {
            // The language service URL is passed through unchanged; only the key is reduced to a
            // flag.
            return new SentimentAnalysisConfigurationViewModel(restSettingsSentimentAnalysisConfiguration.TextInputColumn?.Safe(i => new ColumnReferenceViewModel(i)),
                                                               restSettingsSentimentAnalysisConfiguration.LanguageServiceUrl,
                                                               restSettingsSentimentAnalysisConfiguration.SubscriptionKey.IsNotEmpty());
        }

        private PIIDetectionConfigurationViewModel CreatePIIDetectionConfigurationViewModel(PIIDetectionConfiguration piiDetectionConfiguration)
        {
            // ConvertByName needs a PIIViewModelCategory member with the same name as each domain
            // category. ToList takes a snapshot of the converted categories when the view model is
            // built.
            return new PIIDetectionConfigurationViewModel(piiDetectionConfiguration.TextInputColumn?.Safe(i => new ColumnReferenceViewModel(i)),
                                                          piiDetectionConfiguration.PIICategories.Select(category => category.ConvertByName<PIIViewModelCategory>()).ToList(),
                                                          piiDetectionConfiguration.LanguageServiceUrl,
                                                          piiDetectionConfiguration.SubscriptionKey.IsNotEmpty());
        }

        private EntityRecognitionConfigurationViewModel CreateEntityRecognitionConfigurationViewModel(EntityRecognitionConfiguration entityRecognitionConfiguration)
        {
            // Each entity contributes its output column id and its category converted with
            // ToViewModel. The list is materialized like the PII categories.
            return new EntityRecognitionConfigurationViewModel(entityRecognitionConfiguration.TextInputColumn?.Safe(i => new ColumnReferenceViewModel(i)),
                                                               entityRecognitionConfiguration.Entities.Select(entity => new EntityRecognitionEntityViewModel(entity.OutputColumnConfiguration.OutputColumnId,
                                                                                                                                                             entity.CategoryModel.ToViewModel())).ToList(),
                                                               entityRecognitionConfiguration.LanguageServiceUrl,
                                                               entityRecognitionConfiguration.SubscriptionKey.IsNotEmpty());
        }
        
        private OpenAIConfigurationViewModel CreateOpenAIConfigurationViewModel(OpenAIConfiguration openAIConfiguration)
        {
            // Both the advanced and the simple query view models are built whichever QueryType is
            // selected, so both AdvancedQuery and SimpleQuery must be non-null.
            return new OpenAIConfigurationViewModel(openAIConfiguration.Query.QueryType.ConvertByName<OpenAIQueryViewModelType>(),
                                                    CreateOpenAIAdvancedQueryViewModel(openAIConfiguration.Query.AdvancedQuery),
                                                    CreateOpenAISimpleQueryViewModel(openAIConfiguration.Query.SimpleQuery),
                                                    openAIConfiguration.SubscriptionKey.IsNotEmpty());
        }

        private OpenAIAdvancedQueryViewModel CreateOpenAIAdvancedQueryViewModel(OpenAIAdvancedQuery advancedQuery)
        {
            // Unlike the PII and entity lists, the parameter columns are a deferred Select with no
            // ToList, so the mapping runs again each time the result is enumerated.
            return new OpenAIAdvancedQueryViewModel(advancedQuery.SystemPrompt,
                                                    advancedQuery.Query,
                                                    advancedQuery.ParameterColumns.Select(column => column.Safe(c => new ColumnReferenceViewModel(c))));
        }

        private OpenAISimpleQueryViewModel CreateOpenAISimpleQueryViewModel(OpenAISimpleQuery simpleQuery)
        {
            // Unlike the other input columns, the parameter is passed to Safe without a
            // null-conditional.
            return new OpenAISimpleQueryViewModel(simpleQuery.Question,
                                                  simpleQuery.Parameter.Safe(i => new ColumnReferenceViewModel(i)),
                                                  simpleQuery.OutputDataType.ToViewModel());
        }

        private CustomRestConfigurationViewModel CreateCustomRestConfigurationViewModel()
        {
            // Each query parameter's value is matched on its two shapes. A literal becomes a
            // Literal entry carrying the literal text and a null column; for example, key q with
            // literal abc gives (q, Literal, abc, null). A column becomes a Column entry with an
            // empty string value and a column reference. The header, parameter and response
            // selections are all deferred.
            return new CustomRestConfigurationViewModel(restStep.RestSettings.CustomRestConfiguration.Url,
                                                        restStep.RestSettings.CustomRestConfiguration.QueryParameters.Select(parameter => parameter.Value.Match(literal => new RestQueryParameterViewModel(parameter.Key, QueryValueType.Literal, literal.Value, null),
                                                                                                                                                             column => new RestQueryParameterViewModel(parameter.Key,
                                                                                                                                                                                                       QueryValueType.Column,
                                                                                                                                                                                                       string.Empty,
                                                                                                                                                                                                       column?.Column.Safe(c => new ColumnReferenceViewModel(c))))),
                                                        restStep.RestSettings.CustomRestConfiguration.Headers.Select(header => new HeaderViewModel(header.Key, header.Value)),
                                                        restStep.RestSettings.CustomRestConfiguration.ResponseOutputColumns.Select(column => new ResponseConfigurationViewModel(column.Output.OutputColumnId,
                                                                                                                                                                           column.Output.Name.Database,
                                                                                                                                                                           column.JsonPath,
                                                                                                                                                                           column.DataType.ToViewModel())));
        }
    }
}
