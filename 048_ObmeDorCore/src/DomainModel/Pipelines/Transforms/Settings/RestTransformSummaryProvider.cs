/*
 * Turns REST transform settings into a summary model: the endpoint type as text plus one
 * configuration summary. The summary comes from the branch of MatchConfiguration that fits the
 * configuration kind: geocoding, sentiment analysis, PII detection, entity recognition, OpenAI or
 * custom. The branch summarizers share two helpers: one reduces output column configurations to an
 * id and database name, and one turns data types into short strings. All members are static apart
 * from the entry point, so nothing is shared between calls.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	[SingleInstance(typeof(IRestTransformSummaryProvider))]
	public class RestTransformSummaryProvider : IRestTransformSummaryProvider
	{
		public IWarehouseTransformSettingSummary SummarizeSettings(RestSettings settings)
		{
			// MatchConfiguration calls exactly one of the six summarizers, picked by the kind of
			// configuration the settings hold.
			return new RestTransformSettingSummary(
				settings.RestEndpointType.ToString(),
				settings.MatchConfiguration(
					SummarizeGeocodingConfiguration,
					SummarizeSentimentAnalysisConfiguration,
					SummarizePIIDetectionConfiguration,
					SummarizeEntityRecognitionConfiguration,
					SummarizeOpenAIConfiguration,
					SummarizeCustomConfiguration
				)
			);
		}

		/// <summary>
		/// A missing location input column gives a null column id rather than an exception.
		/// Latitude and longitude outputs are always summarized.
		/// </summary>
		private static GeocodingConfigurationSummary SummarizeGeocodingConfiguration(
			GeocodingConfiguration geocodingConfiguration
		)
		{
			return new GeocodingConfigurationSummary(
				geocodingConfiguration.LocationInputColumn?.ColumnId,
				SummarizeOutputConfiguration(geocodingConfiguration.LatitudeOutputColumn),
				SummarizeOutputConfiguration(geocodingConfiguration.LongitudeOutputColumn)
			);
		}

		/// <summary>
		/// Only the text input may be null. All four sentiment output columns are summarized
		/// whatever their values.
		/// </summary>
		private static SentimentAnalysisConfigurationSummary SummarizeSentimentAnalysisConfiguration(
			SentimentAnalysisConfiguration sentimentAnalysis
		)
		{
			return new SentimentAnalysisConfigurationSummary(
				sentimentAnalysis.TextInputColumn?.ColumnId,
				SummarizeOutputConfiguration(sentimentAnalysis.PositiveOutputColumn),
				SummarizeOutputConfiguration(sentimentAnalysis.NeutralSentimentOutputColumn),
				SummarizeOutputConfiguration(sentimentAnalysis.NegativeSentimentOutputColumn),
				SummarizeOutputConfiguration(sentimentAnalysis.SentimentOutputColumn)
			);
		}

		private static PIIDetectionConfigurationSummary SummarizePIIDetectionConfiguration(
			PIIDetectionConfiguration piiDetection
		)
		{
			return new PIIDetectionConfigurationSummary(
				piiDetection.TextInputColumn?.ColumnId,
				SummarizeOutputConfiguration(piiDetection.HasPIIOutputColumn),
				SummarizeOutputConfiguration(piiDetection.RedactedOutputColumn)
			);
		}

		/// <summary>
		/// Yields one output summary per recognized entity, in the entities' order. An empty entity
		/// list gives an empty list.
		/// </summary>
		private static EntityRecognitionConfigurationSummary SummarizeEntityRecognitionConfiguration(
			EntityRecognitionConfiguration entityRecognition
		)
		{
			return new EntityRecognitionConfigurationSummary(
				entityRecognition.TextInputColumn?.ColumnId,
				entityRecognition.Entities.Select(entity => SummarizeOutputConfiguration(entity.OutputColumnConfiguration)).ToList()
			);
		}

		private static IRestSettingsConfigurationSummary SummarizeOpenAIConfiguration(
			OpenAIConfiguration openAI
		)
		{
			// An advanced query keeps its system prompt, its query and each parameter column id,
			// with null for a missing column. A simple query keeps its question, optional
			// parameter column and output data type. Both branches summarize the same
			// ResponseOutputColumn of the OpenAI configuration.
			return openAI.Query.MatchQuery<IRestSettingsConfigurationSummary>(
				(OpenAIAdvancedQuery advanced) =>
					new OpenAIAdvancedQuerySummary(
						advanced.SystemPrompt,
						advanced.Query,
						advanced.ParameterColumns.Select(column => (string)column?.ColumnId).ToList(),
						SummarizeOutputConfiguration(openAI.ResponseOutputColumn)
					),
				(OpenAISimpleQuery simple) =>
					new OpenAISimpleQuerySummary(
						simple.Question,
						simple.Parameter?.ColumnId,
						SummarizeDataType(simple.OutputDataType),
						SummarizeOutputConfiguration(openAI.ResponseOutputColumn)));
		}

		/// <summary>
		/// The URL is kept as is. Query parameters, headers and response outputs are each
		/// summarized in order into lists.
		/// </summary>
		private static CustomConfigurationSummary SummarizeCustomConfiguration(
			CustomRestConfiguration configuration
		)
		{
			return new CustomConfigurationSummary(
				configuration.Url,
				configuration.QueryParameters.Select(SummarizeQueryParameter).ToList(),
				configuration.Headers.Select(header => new CustomHeaderSummary(header.Key, header.Value)).ToList(),
				configuration.ResponseOutputColumns.Select(SummarizeResponseOutput).ToList()
			);
		}

		/// <summary>
		/// Pairs the output column summary with the JSON path and the data type text.
		/// </summary>
		private static ResponseConfigurationSummary SummarizeResponseOutput(ResponseConfiguration response)
		{
			return new ResponseConfigurationSummary(
				SummarizeOutputConfiguration(response.Output),
				response.JsonPath,
				SummarizeDataType(response.DataType));
		}

		private static CustomQueryParameterSummary SummarizeQueryParameter(CustomQueryParameter parameter)
		{
			// A parameter value is either a literal or a column. The summary fills exactly one of
			// Literal and Column and leaves the other null, and the column id is null when no
			// column is set.
			return parameter.Value.Match(
				literal => new CustomQueryParameterSummary(parameter.Key, literal.Value, Column: null),
				column => new CustomQueryParameterSummary(parameter.Key, Literal: null, column.Column?.ColumnId));
		}

		private static RestOutputColumnSummary SummarizeOutputConfiguration(RestOutputColumnConfiguration configuration)
		{
			// Reads Name.Database.Value directly, so the configuration must carry a name.
			return new RestOutputColumnSummary(configuration.OutputColumnId, configuration.Name.Database.Value);
		}

		private static string SummarizeDataType(DataType dataType)
		{
			// Types without parameters become their bare type name. Parameterized types add a
			// colon and the detail, so a string type of length 50 gives "StringDataType:50" and a
			// date-time type gives its time zone id after the colon.
			return dataType.Match(
				_ => nameof(IntegerDataType),
				stringDataType => $"{nameof(StringDataType)}:{stringDataType.Length}",
				dateTimeDataType => $"{nameof(DateTimeDataType)}:{dateTimeDataType.TimeZoneId}",
				_ => nameof(NumericDataType),
				binaryDataType => $"{nameof(BinaryDataType)}:{binaryDataType.Length}",
				_ => nameof(BooleanDataType),
				_ => nameof(DateDataType),
				picklistDataType => $"{nameof(picklistDataType)}:{picklistDataType.PicklistPipeline.Id}");
		}
	}
}
