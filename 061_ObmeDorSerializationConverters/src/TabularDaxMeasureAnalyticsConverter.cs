/*
 * Converts a tabular DAX measure between its domain object and the STabularAnalytics record. The
 * measure name goes through the injected display-name converter, and the other fields are copied
 * directly.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof(ITabularDaxMeasureAnalyticsConverter)])]
    public class TabularDaxMeasureAnalyticsConverter : ReferenceTypeConverter<ITabularDaxMeasureAnalytics, STabularAnalytics>, ITabularDaxMeasureAnalyticsConverter
    {
        private readonly IDisplayNameConverter displayNameConverter;

        public TabularDaxMeasureAnalyticsConverter(IDisplayNameConverter displayNameConverter)
        {
            this.displayNameConverter = displayNameConverter;
        }

        protected override STabularAnalytics ToSerializationModelWhenNotNull(ITabularDaxMeasureAnalytics domainModel)
        {
            return new STabularAnalytics
            {
                Id = (Guid)(TypedGuid)domainModel.Id,
                Enabled = domainModel.Enabled,
                MeasureName = displayNameConverter.ToSerializationModel(domainModel.MeasureName),
                DaxExpression = domainModel.Expression,
                FormatString = domainModel.FormatString
            };
        }

        protected override ITabularDaxMeasureAnalytics ToDomainModelWhenNotNull(STabularAnalytics serializationModel)
        {
            // Constructor arguments are positional: id, measure name, expression, format string,
            // then the enabled flag. The flag comes last here though it is second in the record.
            return new TabularDaxMeasureAnalytics(
                new DaxMeasureId(serializationModel.Id),
                displayNameConverter.ToDomainModel(serializationModel.MeasureName),
                serializationModel.DaxExpression,
                serializationModel.FormatString,
                serializationModel.Enabled
            );
        }
    }
}
