/*
 * Converts a column's analytics, paired with its ColumnId, to and from SColumnAnalytics. The
 * domain side is a nullable KeyValuePair rather than a single object, so this class implements the
 * interface directly and does its own null checks. In both directions the attribute analytics and
 * the measure analytics go through their own injected converters. The key is translated by the
 * column id converter and becomes the dictionary-style key on the domain side.
 */
namespace ObmeDor.Serialization.Converters
{
    using System.Collections.Generic;
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.Analytics;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.Relational;
    using ObmeDor.Serialization;
    using ObmeDor.SerializationModel;
    using Pelvazo.Primitives;

    [SingleInstanceAttribute(As = new[] { typeof(IColumnAnalyticsConverter) })]
    public class ColumnAnalyticsConverter : IColumnAnalyticsConverter
    {
        private IAttributeAnalyticsConverter attributeAnalyticsConverter;
        private IMeasureAnalyticsConverter measureAnalyticsConverter;
        private IColumnIdConverter columnIdConverter;

        public ColumnAnalyticsConverter(
            IAttributeAnalyticsConverter attributeAnalyticsConverter, 
            IMeasureAnalyticsConverter measureAnalyticsConverter,
            IColumnIdConverter columnIdConverter)
        {
            this.attributeAnalyticsConverter = attributeAnalyticsConverter;
            this.measureAnalyticsConverter = measureAnalyticsConverter;
            this.columnIdConverter = columnIdConverter;
        }

        #region IColumnAnalyticsConverter
        // A null input returns a null pair. Otherwise the attribute analytics and the measure
        // analytics are converted first and wrapped in a new ColumnAnalytics, and then the pair is
        // keyed by the converted column id.
        public KeyValuePair<ColumnId, IColumnAnalytics>? ToDomainModel(SColumnAnalytics serializationModel)
        {
            if (serializationModel == null) { return null; }

            var attributeAnalytics = this.attributeAnalyticsConverter.ToDomainModel(serializationModel.AttributeAnalytics);
            var measureAnalytics = this.measureAnalyticsConverter.ToDomainModel(serializationModel.MeasureAnalytics);
            var columnAnalytics = new ColumnAnalytics(attributeAnalytics, measureAnalytics);
            return new KeyValuePair<ColumnId, IColumnAnalytics>(this.columnIdConverter.ToDomainModel(serializationModel.ColumnId), columnAnalytics);
        }

        // A null pair returns null. Otherwise the key goes into ColumnId and the value's two
        // analytics parts are split into separate fields.
        public SColumnAnalytics ToSerializationModel(KeyValuePair<ColumnId, IColumnAnalytics>? domainModel)
        {
            if (domainModel == null) { return null; }

            // .Value is read only after the null check, because reading Value on an empty Nullable
            // throws InvalidOperationException.
            var domain = domainModel.Value;
            return new SColumnAnalytics()
            {
                ColumnId = this.columnIdConverter.ToSerializationModel(domain.Key),
                AttributeAnalytics = this.attributeAnalyticsConverter.ToSerializationModel(domain.Value.AttributeAnalytics),
                MeasureAnalytics = this.measureAnalyticsConverter.ToSerializationModel(domain.Value.MeasureAnalytics),
            };
        }

        #endregion
    }
}
