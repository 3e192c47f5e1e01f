/*
 * Converts a hierarchy analytics definition to and from SHierarchyAnalytics. The definition has an
 * id, a localizable name and description, an enabled flag, levels and a ForceNatural flag. Levels
 * are delegated to IHierarchyLevelConverter and the two text values to
 * ILocalizableStringConverter, while both flags are copied directly.
 */
using System.Linq;
using OneOf;
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;

    /// <summary>
    /// Converts between domain models and serialization models related to hierarchy analytics.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHierarchyAnalyticsConverter) })]
    public class HierarchyAnalyticsConverter : ReferenceTypeConverter<IHierarchyAnalytics, SHierarchyAnalytics>, IHierarchyAnalyticsConverter
    {
        private readonly IHierarchyLevelConverter _hierarchyLevelConverter;
        private readonly ILocalizableStringConverter _localizableStringConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchyAnalyticsConverter"/> class.
        /// </summary>
        /// <param name="hierarchyLevelConverter">The level converter.</param>
        /// <param name="localizableStringConverter">The localizable string converter.</param>
        public HierarchyAnalyticsConverter(IHierarchyLevelConverter hierarchyLevelConverter, ILocalizableStringConverter localizableStringConverter)
        {
            _hierarchyLevelConverter = hierarchyLevelConverter;
            _localizableStringConverter = localizableStringConverter;
        }

        /// <inheritdoc />
        protected override IHierarchyAnalytics ToDomainModelWhenNotNull(SHierarchyAnalytics serializationModel)
        {
            // The serialized Id is wrapped in a new HierarchyId. Levels are passed as a deferred
            // Select, so each level is converted only when the sequence is enumerated.
            // ForceNatural is the last positional argument, after the levels.
            return new HierarchyAnalytics(new HierarchyId(serializationModel.Id), _localizableStringConverter.ToDomainModel(serializationModel.Name), _localizableStringConverter.ToDomainModel(serializationModel.Description), serializationModel.Enabled, serializationModel.Levels.Select(level => _hierarchyLevelConverter.ToDomainModel(level)), serializationModel.ForceNatural);
        }

        /// <inheritdoc />
        protected override SHierarchyAnalytics ToSerializationModelWhenNotNull(IHierarchyAnalytics domainModel)
        {
            // Id is assigned from the domain model without an explicit conversion, the inverse of
            // the HierarchyId wrapping on read. Levels is materialized with ToList, so the
            // serialized model holds the converted levels rather than a deferred query.
            return new SHierarchyAnalytics
            {
                Id = domainModel.Id,
                Name = _localizableStringConverter.ToSerializationModel(domainModel.Name),
                Description = _localizableStringConverter.ToSerializationModel(domainModel.Description),
                Enabled = domainModel.Enabled,
                Levels = domainModel.Levels.Select(level => _hierarchyLevelConverter.ToSerializationModel(level)).ToList(),
                ForceNatural = domainModel.ForceNatural
            };
        }
    }
}
