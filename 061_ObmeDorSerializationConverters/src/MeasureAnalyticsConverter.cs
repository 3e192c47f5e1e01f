/*
 * Converts measure analytics settings in both directions by copying the flags, format string and
 * name. Only the aggregation type goes through an injected converter.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IMeasureAnalyticsConverter) })]
    public class MeasureAnalyticsConverter :
        ReferenceTypeConverter<IMeasureAnalytics, SMeasureAnalytics>,
        IMeasureAnalyticsConverter
    {
        private IAggregationTypeConverter aggregationTypeConverter;

        public MeasureAnalyticsConverter(IAggregationTypeConverter aggregationTypeConverter)
        {
            this.aggregationTypeConverter = aggregationTypeConverter;
        }

        protected override IMeasureAnalytics ToDomainModelWhenNotNull(SMeasureAnalytics serializationModel)
        {
            // The serialized FormatString maps to the format argument, while the other arguments
            // keep their names.
            return new MeasureAnalytics(
                enabled: serializationModel.Enabled,
                measureAggregationType: aggregationTypeConverter.ToDomainModel(serializationModel.AggregationType),
                format: serializationModel.FormatString,
                isHidden: serializationModel.IsHidden,
                name: serializationModel.Name
            );
        }

        protected override SMeasureAnalytics ToSerializationModelWhenNotNull(IMeasureAnalytics domainModel)
        {
            return new SMeasureAnalytics
            {
                Enabled = domainModel.Enabled,
                AggregationType = aggregationTypeConverter.ToSerializationModel(domainModel.AggregationType),
                FormatString = domainModel.FormatString,
                IsHidden = domainModel.IsHidden,
                Name = domainModel.Name,
            };
        }
    }
}
