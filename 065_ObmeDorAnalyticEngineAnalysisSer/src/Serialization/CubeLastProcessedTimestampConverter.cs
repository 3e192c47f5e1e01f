/*
 * Converts cube last-processed timestamps between the domain model and the serialization model, in
 * both directions. The cube object id is copied across unchanged. The latest created time goes
 * through the injected date-time converter both ways, so that converter alone decides how the
 * timestamp is written and read back. A single shared instance is registered for the interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Serialization.Converters;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Serialization
{
    [SingleInstance(As = new[] { typeof(ICubeLastProcessedTimestampConverter) })]
    public class CubeLastProcessedTimestampConverter : ICubeLastProcessedTimestampConverter
    {
        private readonly IDateTimeTimestampValueConverter timestampValueConverter;

        public CubeLastProcessedTimestampConverter(IDateTimeTimestampValueConverter timestampValueConverter)
        {
            this.timestampValueConverter = timestampValueConverter;
        }

        public SCubeLastProcessedTimestamp ToSerializationModel(CubeLastProcessedTimestamp domainModel)
        {
            return new SCubeLastProcessedTimestamp
            {
                Id = domainModel.CubeObjectId,
                LatestCreatedTime = timestampValueConverter.ToSerializedValue(domainModel.LatestCreatedTime)
            };
        }

        public CubeLastProcessedTimestamp ToDomainModel(SCubeLastProcessedTimestamp serializationModel)
        {
            // The converted time is unwrapped with Value before the domain object is constructed
            // from the id and that time.
            return new CubeLastProcessedTimestamp(serializationModel.Id, timestampValueConverter.ToDomainValue(serializationModel.LatestCreatedTime).Value);
        }
    }
}
