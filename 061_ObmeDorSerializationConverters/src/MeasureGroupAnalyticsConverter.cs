/*
 * Converts measure group analytics settings. The enabled flag and the count measure flag are
 * copied across. The count measure's name goes through the localizable string converter in each
 * direction.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IMeasureGroupAnalyticsConverter) })]
    public class MeasureGroupAnalyticsConverter :
        ReferenceTypeConverter<IMeasureGroupAnalytics, SMeasureGroupAnalytics>,
        IMeasureGroupAnalyticsConverter
    {
        private ILocalizableStringConverter localizableStringConverter;

        public MeasureGroupAnalyticsConverter(ILocalizableStringConverter localizableStringConverter)
        {
            this.localizableStringConverter = localizableStringConverter;
        }

        protected override IMeasureGroupAnalytics ToDomainModelWhenNotNull(SMeasureGroupAnalytics serializationModel)
        {
            // The flag for whether to add a count measure is called AddCountMeasure on the
            // serialized side and CountMeasureEnabled on the domain side, and the two are mapped
            // to each other here.
            return new MeasureGroupAnalytics(
                enabled: serializationModel.Enabled,
                countMeasureEnabled: serializationModel.AddCountMeasure,
                countMeasureName: localizableStringConverter.ToDomainModel(serializationModel.CountMeasureName)
            );
        }

        protected override SMeasureGroupAnalytics ToSerializationModelWhenNotNull(IMeasureGroupAnalytics domainModel)
        {
            return new SMeasureGroupAnalytics
            {
                Enabled = domainModel.Enabled,
                AddCountMeasure = domainModel.CountMeasureEnabled,
                CountMeasureName = localizableStringConverter.ToSerializationModel(domainModel.CountMeasureName),
            };
        }
    }
}
