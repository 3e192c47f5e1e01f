/*
 * Converts dimension analytics settings to and from SDimensionAnalytics. Enabled and LiteMode are
 * copied directly, the dimension type goes through the injected dimension type converter, and each
 * hierarchy goes through the hierarchy analytics converter. The domain side is built with named
 * arguments, so argument order does not matter there.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;
using System.Linq;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IDimensionAnalyticsConverter) })]
    public class DimensionAnalyticsConverter : ReferenceTypeConverter<IDimensionAnalytics, SDimensionAnalytics>, IDimensionAnalyticsConverter
    {
        private IAnalyticsDimensionTypeConverter _analyticsDimensionTypeConverter;
        private IHierarchyAnalyticsConverter _hierarchyAnalyticsConverter;

        public DimensionAnalyticsConverter(
            IAnalyticsDimensionTypeConverter analyticsDimensionTypeConverter,
            IHierarchyAnalyticsConverter hierarchyAnalyticsConverter
            )
        {
            _analyticsDimensionTypeConverter = analyticsDimensionTypeConverter;
            _hierarchyAnalyticsConverter = hierarchyAnalyticsConverter;
        }

        // Hierarchies are passed as a deferred Select, so each one is converted when
        // DimensionAnalytics enumerates the sequence. A null Hierarchies list makes Select throw
        // ArgumentNullException.
        protected override IDimensionAnalytics ToDomainModelWhenNotNull(SDimensionAnalytics serializationModel)
        {
            return new DimensionAnalytics(
                enabled: serializationModel.Enabled,
                dimensionType: _analyticsDimensionTypeConverter.ToDomainModel(serializationModel.DimensionType),
                hierarchies: serializationModel.Hierarchies.Select(h => _hierarchyAnalyticsConverter.ToDomainModel(h)),
                liteMode: serializationModel.LiteMode);
        }

        // The hierarchies are converted and copied into a List at once, so the stored list does
        // not track later changes to the domain sequence.
        protected override SDimensionAnalytics ToSerializationModelWhenNotNull(IDimensionAnalytics domainModel)
        {
            return new SDimensionAnalytics()
            {
                Enabled = domainModel.Enabled,
                DimensionType = _analyticsDimensionTypeConverter.ToSerializationModel(domainModel.DimensionType),
                Hierarchies = domainModel.Hierarchies.Select(h => _hierarchyAnalyticsConverter.ToSerializationModel(h)).ToList(),
                LiteMode = domainModel.LiteMode,
            };
        }
    }
}
