/*
 * Defines the serialized shape of REST step settings for Json.NET. A top-level object holds the
 * endpoint type plus one configuration object per endpoint kind, and those refer to shared column
 * types such as SColumnReference and SRestOutputColumnConfiguration. Most classes are mutable
 * property bags, but the custom query parameter, header and response classes are immutable and are
 * rebuilt by Json.NET through their [JsonConstructor] constructors. List properties start as empty
 * lists, so an instance created in code, or read from JSON that omits a list, holds an empty list
 * rather than null.
 */
using Newtonsoft.Json;

namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Settings of a REST step: the endpoint type and the configuration of each endpoint kind.
	/// Subscription keys are kept encrypted.
	/// </summary>
	public class SRestSettings
	{
		/// <summary>
		/// Stored next to all six configuration properties; each configuration is an independent
		/// reference that stays null unless it is set.
		/// </summary>
		public SRestEndpointType RestEndpointType { get; set; }
		public SGeocodingConfiguration GeocodingConfiguration { get; set; }
		public SSentimentAnalysisConfiguration SentimentAnalysisConfiguration { get; set; }
		public SPIIDetectionConfiguration PIIDetectionConfiguration { get; set; }
		public SEntityRecognitionConfiguration EntityRecognitionConfiguration { get; set; }
		public SOpenAIConfiguration OpenAiConfiguration { get; set; }
		public SCustomRestConfiguration CustomRestConfiguration { get; set; }
	}

	/// <summary>
	/// Pairs an output column's id with its database name; every endpoint kind reuses it for each
	/// column it produces.
	/// </summary>
	public class SRestOutputColumnConfiguration
	{
		public SColumnId OutputColumnId { get; set; }
		public SDatabaseObjectName Name { get; set; }
	}

	public class SGeocodingConfiguration
	{
		public SColumnReference LocationInputColumn { get; set; }
		public SRestOutputColumnConfiguration LatitudeOutputColumn { get; set; }
		public SRestOutputColumnConfiguration LongitudeOutputColumn { get; set; }
		/// <summary>
		/// The model only stores this string and performs no encryption or decryption itself.
		/// </summary>
		public string EncryptedSubscriptionKey { get; set; }
	}

	public class SSentimentAnalysisConfiguration
	{
		public SColumnReference TextInputColumn { get; set; }
		public string LanguageServiceUrl { get; set; }
		public SRestOutputColumnConfiguration PositiveOutputColumn { get; set; }
		public SRestOutputColumnConfiguration NeutralOutputColumn { get; set; }
		public SRestOutputColumnConfiguration NegativeOutputColumn { get; set; }
		public SRestOutputColumnConfiguration SentimentOutputColumn { get; set; }
		public string EncryptedSubscriptionKey { get; set; }
	}

	public class SPIIDetectionConfiguration
	{
		/// <summary>
		/// Names the table that receives this endpoint's results, as the entity recognition, OpenAI
		/// and custom REST configurations also do.
		/// </summary>
		public string ResultTableName { get; set; }
		public SColumnReference TextInputColumn { get; set; }
		public IList<SPIICategory> PIICategories { get; set; } = new List<SPIICategory>();
		public SRestOutputColumnConfiguration HasPIIOutputColumn { get; set; }
		public SRestOutputColumnConfiguration RedactedOutputColumn { get; set; }
		public string LanguageServiceUrl { get; set; }
		public string EncryptedSubscriptionKey { get; set; }
	}

	public class SEntityRecognitionConfiguration
	{
		public string ResultTableName { get; set; }
		public SColumnReference TextInputColumn { get; set; }
		public IList<SRecognisedEntity> Entities { get; set; } = new List<SRecognisedEntity>();
		public string LanguageServiceUrl { get; set; }
		public string EncryptedSubscriptionKey { get; set; }
	}

	public class SRecognisedEntity
	{
		public SEntityCategoryModel CategoryModel { get; set; }
		public SRestOutputColumnConfiguration OutputColumnConfiguration { get; set; }
	}

	public class SEntityCategoryModel
	{
		public SEntityCategory Category { get; set; }
		/// <summary>
		/// Each tag kind has its own list, and every list starts empty.
		/// </summary>
		public IList<SNumericEntityTag> NumericTags { get; set; } = new List<SNumericEntityTag>();
		public IList<STemporalEntityTag> TemporalTags { get; set; } = new List<STemporalEntityTag>();
		public IList<SEventEntityTag> EventTags { get; set; } = new List<SEventEntityTag>();
		public IList<SLocationEntityTag> LocationTags { get; set; } = new List<SLocationEntityTag>();
	}

	public class SOpenAIConfiguration
	{
		public string ResultTableName { get; set; }
		public SOpenAIQueryType QueryType { get; set; }
		public SOpenAIAdvancedQueryConfiguration AdvancedQuery { get; set; }
		public SOpenAISimpleQueryConfiguration SimpleQuery { get; set; }
		public SRestOutputColumnConfiguration ResponseOutputColumn { get; set; }
		public string EncryptedSubscriptionKey { get; set; }
	}

	public class SOpenAIAdvancedQueryConfiguration
	{
		public string SystemPrompt { get; set; }
		public string Query { get; set; }
		public IList<SColumnReference> ParameterColumns { get; set; } = new List<SColumnReference>();
	}

	public class SOpenAISimpleQueryConfiguration
	{
		public string Question { get; set; }
		public SColumnReference Parameter { get; set; }
		public SDataType OutputDataType { get; set; }
	}

	public class SCustomRestConfiguration
	{
		public string ResultTableName { get; set; }
		public string Url { get; set; }
		public IList<SCustomQueryParameter> QueryParameters { get; set; } = new List<SCustomQueryParameter>();
		public IList<SCustomHeader> Headers { get; set; } = new List<SCustomHeader>();
		/// <summary>
		/// Each SResponseConfiguration maps one JSON path in the response to an output column and
		/// its data type.
		/// </summary>
		public IList<SResponseConfiguration> ResponseOutputColumn { get; set; } = new List<SResponseConfiguration>();
	}

	/// <summary>
	/// A query parameter of a custom REST call; Type says whether Literal or Column holds its value.
	/// </summary>
	public class SCustomQueryParameter
	{
		/// <summary>
		/// Json.NET calls this constructor and matches each parameter to a JSON property by name,
		/// ignoring case. A renamed parameter would receive its type's default instead of the saved
		/// value.
		/// </summary>
		[JsonConstructor]
		public SCustomQueryParameter(string key, SQueryValueType type, string literal, SColumnReference column)
		{
			Key = key;
			Type = type;
			Literal = literal;
			Column = column;
		}

		public string Key { get; }
		public SQueryValueType Type { get; }
		public string Literal { get; }
		public SColumnReference Column { get; }
	}

	public class SCustomHeader
	{
		/// <summary>
		/// Uses the same constructor binding as the query parameter: key and value must keep names
		/// that match the Key and Value properties.
		/// </summary>
		[JsonConstructor]
		public SCustomHeader(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; }
		public string Value { get; }
	}

	public class SResponseConfiguration
	{
		/// <summary>
		/// The parameter names output, jsonPath and dataType must keep matching Output, JsonPath
		/// and DataType for Json.NET to bind the saved values.
		/// </summary>
		[JsonConstructor]
		public SResponseConfiguration(SRestOutputColumnConfiguration output, string jsonPath, SDataType dataType)
		{
			Output = output;
			JsonPath = jsonPath;
			DataType = dataType;
		}

		public SRestOutputColumnConfiguration Output { get; }
		public string JsonPath { get; }
		public SDataType DataType { get; }
	}
}
