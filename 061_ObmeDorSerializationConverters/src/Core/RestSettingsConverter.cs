/*
 * Converts REST step settings between the domain model and the serialization model in both
 * directions, with one private method pair per configuration kind. The two overrides fan out to
 * six configuration converters, which hand column references, column ids, database object names
 * and data types to the injected converters and send every output column through the shared
 * output-column pair. Enum values cross over with ConvertByName, and lists are rebuilt element by
 * element with Select, so their order is kept. Subscription keys are encrypted with
 * EncryptionSettingsProvider.KeyProvider on the way out and come back through SafeDecrypt, which
 * turns a null or empty stored key into an empty string.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using Pelvazo.Cryptography;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters.Core;

/// <summary>
/// Autofac registers one shared instance, exposed as IRestSettingsConverter. The class keeps no
/// per-call state, only the four converters injected below, so reusing the one instance across
/// calls adds no shared mutable state.
/// </summary>
[SingleInstance(As = [typeof(IRestSettingsConverter)])]
public class RestSettingsConverter : ReferenceTypeConverter<RestSettings, SRestSettings>, IRestSettingsConverter
{
    /// <summary>
    /// Converts input and parameter column references in both directions; geocoding, sentiment,
    /// PII, entity recognition, OpenAI and custom REST query parameters all use it.
    /// </summary>
    private ILocalColumnReferenceConverter columnReferenceConverter;
    /// <summary>
    /// Used only by the output-column pair at the end of the class, together with
    /// databaseObjectNameConverter.
    /// </summary>
    private IColumnIdConverter columnIdConverter;
    private IDatabaseObjectNameConverter databaseObjectNameConverter;
    /// <summary>
    /// Converts the OpenAI simple-query output type and the data type of each custom REST response
    /// output.
    /// </summary>
    private IColumnDataTypeConverter dataTypeConverter;

    public RestSettingsConverter(ILocalColumnReferenceConverter columnReferenceConverter, IColumnIdConverter columnIdConverter, IDatabaseObjectNameConverter databaseObjectNameConverter, IColumnDataTypeConverter dataTypeConverter)
    {
        this.columnReferenceConverter = columnReferenceConverter;
        this.columnIdConverter = columnIdConverter;
        this.databaseObjectNameConverter = databaseObjectNameConverter;
        this.dataTypeConverter = dataTypeConverter;
    }

    /// <summary>
    /// All six configurations are converted whatever RestEndpointType says, so each one must be
    /// non-null. Every helper reads its argument's members directly and would throw a
    /// NullReferenceException on null.
    /// </summary>
    protected override SRestSettings ToSerializationModelWhenNotNull(RestSettings domainModel)
    {
        return new SRestSettings()
        {
            RestEndpointType = domainModel.RestEndpointType.ConvertByName<SRestEndpointType>(),
            GeocodingConfiguration = ToSerializationModelGeocoding(domainModel.GeocodingConfiguration),
            SentimentAnalysisConfiguration = ToSerializationModelSentimentAnalysis(domainModel.SentimentAnalysisConfiguration),
            PIIDetectionConfiguration = ToSerializationPIIDetection(domainModel.PIIDetectionConfiguration),
            EntityRecognitionConfiguration = ToSerializationModelEntityRecognition(domainModel.EntityRecognitionConfiguration),
            OpenAiConfiguration = ToSerializationModelOpenAI(domainModel.OpenAIConfiguration),
            CustomRestConfiguration = ToSerializationModelCustomRest(domainModel.CustomRestConfiguration),
        };
    }

    /// <summary>
    /// Arguments follow the RestSettings constructor's positional order: endpoint type, then
    /// geocoding, sentiment, PII, entity recognition, OpenAI and custom REST. Each configuration is
    /// rebuilt here, not only the one the endpoint type selects.
    /// </summary>
    protected override RestSettings ToDomainModelWhenNotNull(SRestSettings serializationModel)
    {
        return new RestSettings(
            serializationModel.RestEndpointType.ConvertByName<RestEndpointType>(),
            ToDomainModelGeocoding(serializationModel.GeocodingConfiguration),
            ToDomainModelSentimentAnalysis(serializationModel.SentimentAnalysisConfiguration),
            ToDomainModelPIIDetection(serializationModel.PIIDetectionConfiguration),
            ToDomainModelEntityRecognition(serializationModel.EntityRecognitionConfiguration),
            ToDomainModelOpenAI(serializationModel.OpenAiConfiguration),
            ToDomainModelCustomRest(serializationModel.CustomRestConfiguration));
    }

    /// <summary>
    /// Latitude and longitude are separate output column configurations, and each gets its own id
    /// and name through ToSerializationModelOutputColumn. The subscription key is stored only in
    /// encrypted form.
    /// </summary>
    private SGeocodingConfiguration ToSerializationModelGeocoding(GeocodingConfiguration configuration)
    {
        return new SGeocodingConfiguration
        {
            LocationInputColumn = columnReferenceConverter.ToSerializationModel(configuration.LocationInputColumn),
            LatitudeOutputColumn = ToSerializationModelOutputColumn(configuration.LatitudeOutputColumn),
            LongitudeOutputColumn = ToSerializationModelOutputColumn(configuration.LongitudeOutputColumn),
            EncryptedSubscriptionKey = configuration.SubscriptionKey.Encrypt(EncryptionSettingsProvider.KeyProvider),
        };
    }

    /// <summary>
    /// The argument order here is location input, latitude, longitude and then key. Latitude and
    /// longitude have the same type, so swapping them would still compile but would exchange the
    /// two outputs.
    /// </summary>
    private GeocodingConfiguration ToDomainModelGeocoding(SGeocodingConfiguration configuration)
    {
        return new GeocodingConfiguration(
            columnReferenceConverter.ToDomainModel(configuration.LocationInputColumn),
            ToDomainModelOutputColumn(configuration.LatitudeOutputColumn),
            ToDomainModelOutputColumn(configuration.LongitudeOutputColumn),
            SafeDecrypt(configuration.EncryptedSubscriptionKey));
    }

    /// <summary>
    /// The domain's NeutralSentimentOutputColumn and NegativeSentimentOutputColumn land in the
    /// serialized NeutralOutputColumn and NegativeOutputColumn. The other fields keep their names.
    /// </summary>
    private SSentimentAnalysisConfiguration ToSerializationModelSentimentAnalysis(SentimentAnalysisConfiguration configuration)
    {
        return new SSentimentAnalysisConfiguration()
        {
            TextInputColumn = columnReferenceConverter.ToSerializationModel(configuration.TextInputColumn),
            LanguageServiceUrl = configuration.LanguageServiceUrl,
            PositiveOutputColumn = ToSerializationModelOutputColumn(configuration.PositiveOutputColumn),
            NeutralOutputColumn = ToSerializationModelOutputColumn(configuration.NeutralSentimentOutputColumn),
            NegativeOutputColumn = ToSerializationModelOutputColumn(configuration.NegativeSentimentOutputColumn),
            SentimentOutputColumn = ToSerializationModelOutputColumn(configuration.SentimentOutputColumn),
            EncryptedSubscriptionKey = configuration.SubscriptionKey.Encrypt(EncryptionSettingsProvider.KeyProvider),
        };
    }

    /// <summary>
    /// The constructor takes the four output columns before LanguageServiceUrl: positive, neutral,
    /// negative, then sentiment. They share one type, so this sequence has to match the constructor
    /// exactly.
    /// </summary>
    private SentimentAnalysisConfiguration ToDomainModelSentimentAnalysis(SSentimentAnalysisConfiguration configuration)
    {
        return new SentimentAnalysisConfiguration(
            columnReferenceConverter.ToDomainModel(configuration.TextInputColumn),
            ToDomainModelOutputColumn(configuration.PositiveOutputColumn),
            ToDomainModelOutputColumn(configuration.NeutralOutputColumn),
            ToDomainModelOutputColumn(configuration.NegativeOutputColumn),
            ToDomainModelOutputColumn(configuration.SentimentOutputColumn),
            configuration.LanguageServiceUrl,
            SafeDecrypt(configuration.EncryptedSubscriptionKey));
    }
    /// <summary>
    /// Each PII category is converted separately, so order and duplicates survive, and an empty
    /// category list becomes an empty serialized list.
    /// </summary>
    private SPIIDetectionConfiguration ToSerializationPIIDetection(PIIDetectionConfiguration configuration)
    {
        return new SPIIDetectionConfiguration()
        {
            ResultTableName = configuration.ResultTableName,
            TextInputColumn = columnReferenceConverter.ToSerializationModel(configuration.TextInputColumn),
            PIICategories = configuration.PIICategories.Select(category => category.ConvertByName<SPIICategory>()).ToList(),
            HasPIIOutputColumn = ToSerializationModelOutputColumn(configuration.HasPIIOutputColumn),
            RedactedOutputColumn = ToSerializationModelOutputColumn(configuration.RedactedOutputColumn),
            LanguageServiceUrl = configuration.LanguageServiceUrl,
            EncryptedSubscriptionKey = configuration.SubscriptionKey.Encrypt(EncryptionSettingsProvider.KeyProvider),
        };
    }

    /// <summary>
    /// ResultTableName and LanguageServiceUrl are passed through as plain strings. The categories
    /// are converted back one by one into a new list.
    /// </summary>
    private PIIDetectionConfiguration ToDomainModelPIIDetection(SPIIDetectionConfiguration configuration)
    {
        return new PIIDetectionConfiguration(
            configuration.ResultTableName,
            columnReferenceConverter.ToDomainModel(configuration.TextInputColumn),
            configuration.PIICategories.Select(category => category.ConvertByName<PIICategory>()).ToList(),
            ToDomainModelOutputColumn(configuration.HasPIIOutputColumn),
            ToDomainModelOutputColumn(configuration.RedactedOutputColumn),
            configuration.LanguageServiceUrl,
            SafeDecrypt(configuration.EncryptedSubscriptionKey));
    }

    /// <summary>
    /// Each recognised entity becomes a category model paired with its own output column. Three
    /// entities give three serialized entries in the same order.
    /// </summary>
    private SEntityRecognitionConfiguration ToSerializationModelEntityRecognition(EntityRecognitionConfiguration configuration)
    {
        return new SEntityRecognitionConfiguration()
        {
            ResultTableName = configuration.ResultTableName,
            TextInputColumn = columnReferenceConverter.ToSerializationModel(configuration.TextInputColumn),
            Entities = configuration.Entities.Select(ToSerializationModelEntityRecognitionEntity).ToList(),
            LanguageServiceUrl = configuration.LanguageServiceUrl,
            EncryptedSubscriptionKey = configuration.SubscriptionKey.Encrypt(EncryptionSettingsProvider.KeyProvider),
        };
    }

    private EntityRecognitionConfiguration ToDomainModelEntityRecognition(SEntityRecognitionConfiguration configuration)
    {
        return new EntityRecognitionConfiguration(
            configuration.ResultTableName,
            columnReferenceConverter.ToDomainModel(configuration.TextInputColumn),
            configuration.Entities.Select(ToDomainModelEntityRecognitionEntity).ToList(),
            configuration.LanguageServiceUrl,
            SafeDecrypt(configuration.EncryptedSubscriptionKey));
    }

    /// <summary>
    /// The category model and the output column are converted independently, so each entity carries
    /// its own output column id and name.
    /// </summary>
    private SRecognisedEntity ToSerializationModelEntityRecognitionEntity(RecognisedEntity entity)
    {
        return new SRecognisedEntity
        {
            CategoryModel = ToSerializationModelEntityRecognitionCategoryModel(entity.CategoryModel),
            OutputColumnConfiguration = ToSerializationModelOutputColumn(entity.OutputColumnConfiguration),
        };
    }

    /// <summary>
    /// Argument order is the category model first, then the output column, mirroring the serialized
    /// pair.
    /// </summary>
    private RecognisedEntity ToDomainModelEntityRecognitionEntity(SRecognisedEntity entity)
    {
        return new RecognisedEntity(
            ToDomainModelEntityRecognitionCategoryModel(entity.CategoryModel),
            ToDomainModelOutputColumn(entity.OutputColumnConfiguration));
    }

    /// <summary>
    /// Static because it uses none of the injected converters, only ConvertByName. Each of the four
    /// tag lists is converted element by element into its own serialized enum type.
    /// </summary>
    private static SEntityCategoryModel ToSerializationModelEntityRecognitionCategoryModel(EntityCategoryModel model)
    {
        return new SEntityCategoryModel
        {
            Category = model.Category.ConvertByName<SEntityCategory>(),
            NumericTags = model.NumericTags.Select(category => category.ConvertByName<SNumericEntityTag>()).ToList(),
            TemporalTags = model.TemporalTags.Select(category => category.ConvertByName<STemporalEntityTag>()).ToList(),
            EventTags = model.EventTags.Select(category => category.ConvertByName<SEventEntityTag>()).ToList(),
            LocationTags = model.LocationTags.Select(category => category.ConvertByName<SLocationEntityTag>()).ToList(),
        };
    }

    /// <summary>
    /// The domain side receives arrays rather than lists. The positional order is category, then
    /// numeric, temporal, event and location tags, so the four tag arrays must not be swapped.
    /// </summary>
    private static EntityCategoryModel ToDomainModelEntityRecognitionCategoryModel(SEntityCategoryModel model)
    {
        return new EntityCategoryModel(
            model.Category.ConvertByName<EntityCategory>(),
            model.NumericTags.Select(category => category.ConvertByName<NumericEntityTag>()).ToArray(),
            model.TemporalTags.Select(category => category.ConvertByName<TemporalEntityTag>()).ToArray(),
            model.EventTags.Select(category => category.ConvertByName<EventEntityTag>()).ToArray(),
            model.LocationTags.Select(category => category.ConvertByName<LocationEntityTag>()).ToArray());
    }

    /// <summary>
    /// Both the advanced and the simple query are serialized whatever QueryType selects, so
    /// configuration.Query and both of its query objects must be present. QueryType alone records
    /// which of them applies.
    /// </summary>
    private SOpenAIConfiguration ToSerializationModelOpenAI(OpenAIConfiguration configuration)
    {
        return new SOpenAIConfiguration
        {
            ResultTableName = configuration.ResultTableName,
            QueryType = configuration.Query.QueryType.ConvertByName<SOpenAIQueryType>(),
            AdvancedQuery = ToSerializationAdvancedQueryModelOpenAI(configuration.Query.AdvancedQuery),
            SimpleQuery = ToSerializationSimpleQueryModelOpenAI(configuration.Query.SimpleQuery),
            ResponseOutputColumn = ToSerializationModelOutputColumn(configuration.ResponseOutputColumn),
            EncryptedSubscriptionKey = configuration.SubscriptionKey.Encrypt(EncryptionSettingsProvider.KeyProvider),
        };
    }

    /// <summary>
    /// Each parameter column goes through the column reference converter, passed as a method group.
    /// Prompt and query text are copied unchanged.
    /// </summary>
    private SOpenAIAdvancedQueryConfiguration ToSerializationAdvancedQueryModelOpenAI(OpenAIAdvancedQuery advancedQuery)
    {
        return new SOpenAIAdvancedQueryConfiguration
        {
            SystemPrompt = advancedQuery.SystemPrompt,
            Query = advancedQuery.Query,
            ParameterColumns = advancedQuery.ParameterColumns.Select(this.columnReferenceConverter.ToSerializationModel).ToList(),
        };
    }

    /// <summary>
    /// A simple query holds a single parameter column plus the data type the answer is expected in,
    /// which dataTypeConverter converts.
    /// </summary>
    private SOpenAISimpleQueryConfiguration ToSerializationSimpleQueryModelOpenAI(OpenAISimpleQuery simpleQuery)
    {
        return new SOpenAISimpleQueryConfiguration
        {
            Question = simpleQuery.Question,
            Parameter = this.columnReferenceConverter.ToSerializationModel(simpleQuery.Parameter),
            OutputDataType = this.dataTypeConverter.ToSerializationModel(simpleQuery.OutputDataType),
        };
    }

    /// <summary>
    /// SOpenAIConfiguration stores QueryType, AdvancedQuery and SimpleQuery side by side. Here they
    /// are nested again into a single OpenAIQueryModel, which is the constructor's second argument.
    /// </summary>
    private OpenAIConfiguration ToDomainModelOpenAI(SOpenAIConfiguration configuration)
    {
        return new OpenAIConfiguration(
            configuration.ResultTableName,
            new OpenAIQueryModel(
                configuration.QueryType.ConvertByName<OpenAIQueryType>(),
                ToDomainModelOpenAIAdvancedQuery(configuration.AdvancedQuery),
                ToDomainModelOpenAISimpleQuery(configuration.SimpleQuery)),
            ToDomainModelOutputColumn(configuration.ResponseOutputColumn),
            SafeDecrypt(configuration.EncryptedSubscriptionKey));
    }

    /// <summary>
    /// Parameter columns are rebuilt in stored order into a new list. SystemPrompt and Query are
    /// passed positionally, in that order.
    /// </summary>
    private OpenAIAdvancedQuery ToDomainModelOpenAIAdvancedQuery(SOpenAIAdvancedQueryConfiguration advancedQuery)
    {
        return new OpenAIAdvancedQuery(
            advancedQuery.SystemPrompt,
            advancedQuery.Query,
            advancedQuery.ParameterColumns.Select(this.columnReferenceConverter.ToDomainModel).ToList());
    }

    /// <summary>
    /// The question text is passed through unchanged, and the parameter and output type each go
    /// through their converter.
    /// </summary>
    private OpenAISimpleQuery ToDomainModelOpenAISimpleQuery(SOpenAISimpleQueryConfiguration simpleQuery)
    {
        return new OpenAISimpleQuery(
            simpleQuery.Question,
            this.columnReferenceConverter.ToDomainModel(simpleQuery.Parameter),
            this.dataTypeConverter.ToDomainModel(simpleQuery.OutputDataType));
    }

    /// <summary>
    /// Headers are copied as key/value pairs without any converter. Each response output bundles an
    /// output column, a JsonPath string that is not transformed, and a data type.
    /// </summary>
    private SCustomRestConfiguration ToSerializationModelCustomRest(CustomRestConfiguration configuration)
    {
        return new SCustomRestConfiguration
        {
            ResultTableName = configuration.ResultTableName,
            Url = configuration.Url,
            QueryParameters = configuration.QueryParameters.Select(ToSerializationModelQueryParameter).ToList(),
            Headers = configuration.Headers.Select(header => new SCustomHeader(header.Key, header.Value)).ToList(),
            ResponseOutputColumn = configuration.ResponseOutputColumns.Select(output => new SResponseConfiguration(
                ToSerializationModelOutputColumn(output.Output),
                output.JsonPath,
                this.dataTypeConverter.ToSerializationModel(output.DataType))).ToList(),
        };
    }

    /// <summary>
    /// Each list is rebuilt in stored order. Every response configuration is constructed from its
    /// output column, JsonPath and data type, in that order.
    /// </summary>
    private CustomRestConfiguration ToDomainModelCustomRest(SCustomRestConfiguration configuration)
    {
        return new CustomRestConfiguration(
            configuration.ResultTableName,
            configuration.Url,
            configuration.QueryParameters.Select(ToDomainModelQueryParameter).ToList(),
            configuration.Headers.Select(header => new CustomHeader(header.Key, header.Value)).ToList(),
            configuration.ResponseOutputColumn.Select(output => new ResponseConfiguration(
                ToDomainModelOutputColumn(output.Output),
                output.JsonPath,
                dataTypeConverter.ToDomainModel(output.DataType))).ToList());
    }

    /// <summary>
    /// A query value is either a literal or a column, and Match picks the branch. For example, key
    /// "q" holding literal "abc" becomes ("q", Literal, "abc", null), while a column value leaves
    /// the literal slot null and fills the column slot.
    /// </summary>
    private SCustomQueryParameter ToSerializationModelQueryParameter(CustomQueryParameter parameter)
    {
        return parameter.Value.Match(
            literal => new SCustomQueryParameter(parameter.Key, SQueryValueType.Literal, literal.Value, null),
            column => new SCustomQueryParameter(parameter.Key, SQueryValueType.Column, null, columnReferenceConverter.ToSerializationModel(column.Column)));
    }

    private CustomQueryParameter ToDomainModelQueryParameter(SCustomQueryParameter parameter)
    {
        var key = parameter.Key;
        // The stored Type decides which slot is read, and the other slot is ignored. Any Type
        // other than Literal or Column throws ArgumentOutOfRangeException, naming the parameter
        // and carrying the bad value.
        IQueryValue value = parameter.Type switch
        {
            SQueryValueType.Literal => new QueryLiteralValue(parameter.Literal),
            SQueryValueType.Column => new QueryColumnValue(columnReferenceConverter.ToDomainModel(parameter.Column)),
            _ => throw new System.ArgumentOutOfRangeException(nameof(parameter), parameter.Type, null)
        };

        return new CustomQueryParameter(key, value);
    }

    /// <summary>
    /// Shared by every configuration kind. The column id and the database object name are each
    /// delegated to their own converter.
    /// </summary>
    private SRestOutputColumnConfiguration ToSerializationModelOutputColumn(RestOutputColumnConfiguration column)
    {
        return new SRestOutputColumnConfiguration
        {
            OutputColumnId = columnIdConverter.ToSerializationModel(column.OutputColumnId),
            Name = databaseObjectNameConverter.ToSerializationModel(column.Name),
        };
    }

    /// <summary>
    /// Rebuilds the output column from its converted id and name, in that order.
    /// </summary>
    private RestOutputColumnConfiguration ToDomainModelOutputColumn(SRestOutputColumnConfiguration column)
    {
        return new RestOutputColumnConfiguration(columnIdConverter.ToDomainModel(column.OutputColumnId), databaseObjectNameConverter.ToDomainModel(column.Name));
    }

    /// <summary>
    /// Any input for which IsNullOrEmpty is true returns an empty string and never reaches Decrypt.
    /// Every domain-side configuration therefore gets a string key even when none was stored.
    /// </summary>
    private static string SafeDecrypt(string encryptedKey)
    {
        return encryptedKey.IsNullOrEmpty() ? "" : encryptedKey.Decrypt(EncryptionSettingsProvider.KeyProvider);
    }
}
