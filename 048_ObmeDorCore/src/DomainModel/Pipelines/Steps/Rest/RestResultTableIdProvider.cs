using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// Default impl of <see cref="IRestResultTableIdProvider"/>
/// </summary>
[SingleInstance(As = [typeof(IRestResultTableIdProvider)])]
public class RestResultTableIdProvider: IRestResultTableIdProvider
{

    /// <inheritdoc />
    public RestResultTableId GetResultTableId(RestSettings restSettings)
        => restSettings.MatchConfiguration<RestResultTableId>(
            geocoding => GeocodingRestSchema.SharedResultTable,
            sentimentAnalysis => SentimentAnalysisRestSchema.SharedResultTable,
            piiDetection => new RestResultTableId(piiDetection.ResultTableName),
            entityRecognition => new RestResultTableId(entityRecognition.ResultTableName),
            openAI => new RestResultTableId(openAI.ResultTableName),
            custom => new RestResultTableId(custom.ResultTableName)
        );

}
