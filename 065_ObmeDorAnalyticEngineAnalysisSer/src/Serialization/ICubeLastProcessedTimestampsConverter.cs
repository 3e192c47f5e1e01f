namespace ObmeDor.AnalyticEngine.AnalysisServices.Serialization
{
    /// <summary>
    /// Converts the cube's last-processed timestamps to and from the form stored as a JSON annotation on the cube's
    /// data source.
    /// </summary>
    public interface ICubeLastProcessedTimestampsConverter
    {
        SCubeLastProcessedTimestamps ToSerializationModel(CubeLastProcessedTimestamps domainModel);

        CubeLastProcessedTimestamps ToDomainModel(SCubeLastProcessedTimestamps serializationModel);
    }

    /// <summary>
    /// Converts one cube object's last-processed timestamp to and from its stored form.
    /// </summary>
    public interface ICubeLastProcessedTimestampConverter
    {
        SCubeLastProcessedTimestamp ToSerializationModel(CubeLastProcessedTimestamp domainModel);

        CubeLastProcessedTimestamp ToDomainModel(SCubeLastProcessedTimestamp serializationModel);
    }
}
