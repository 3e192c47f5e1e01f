/*
 * Converts the record of when a cube's dimensions and measure groups were last processed, in both
 * directions, between the domain model and the flat serialization model. Both lists go item by
 * item through the same injected single-timestamp converter. Select keeps the item order, so entry
 * n of the output matches entry n of the input.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.Serialization.Converters;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Serialization
{
    [SingleInstance(As = new[] { typeof(ICubeLastProcessedTimestampsConverter) })]
    public class CubeLastProcessedTimestampsConverter : ReferenceTypeConverter<CubeLastProcessedTimestamps, SCubeLastProcessedTimestamps>,
        ICubeLastProcessedTimestampsConverter
    {
        private readonly ICubeLastProcessedTimestampConverter timestampConverter;

        public CubeLastProcessedTimestampsConverter(ICubeLastProcessedTimestampConverter cubeLastProcessedTimestampConverter)
        {
            timestampConverter = cubeLastProcessedTimestampConverter;
        }

        protected override SCubeLastProcessedTimestamps ToSerializationModelWhenNotNull(CubeLastProcessedTimestamps domainModel)
        {
            return new SCubeLastProcessedTimestamps
                   {
                       Dimensions = domainModel.Dimensions.Select(d => timestampConverter.ToSerializationModel(d))
                                               .ToArray(),

                       MeasureGroups = domainModel.MeasureGroups.Select(m => timestampConverter.ToSerializationModel(m))
                                                  .ToArray()
                   };
        }

        // Both arrays are built before the domain object is created. They are passed to its
        // constructor with dimensions first and measure groups second.
        protected override CubeLastProcessedTimestamps ToDomainModelWhenNotNull(SCubeLastProcessedTimestamps serializationModel)
        {
            var dims = serializationModel.Dimensions.Select(d => timestampConverter.ToDomainModel(d))
                                         .ToArray();

            var measureGroups = serializationModel.MeasureGroups.Select(d => timestampConverter.ToDomainModel(d))
                                                  .ToArray();

            return new CubeLastProcessedTimestamps(dims, measureGroups);
        }
    }
}
