/*
 * Converts aggregate transform settings between domain and serialization forms. Each part goes to
 * its own injected converter: the per-column aggregations, the primary key aggregation and the row
 * count aggregation. The template is converted by its text. The three converters are read-only and
 * set once by the constructor, so one shared instance can serve every call.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.TransformSettings {
    /// <summary>
    /// An implementation of <see cref="IAggregateSettingsConverter"/>.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAggregateSettingsConverter) })]
    public class AggregateSettingsConverter : ReferenceTypeConverter<AggregateSettings, SAggregateSettings>, IAggregateSettingsConverter {
        // Converts each per-column aggregation. The serialized list keeps the order of
        // ColumnSettings.
        private readonly IAggregationConverter aggregationConverter;
        private readonly IPrimaryKeyAggregationConverter primaryKeyAggregationConverter;
        private readonly IRowCountAggregationConverter rowCountAggregationConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AggregateSettingsConverter(
            IAggregationConverter aggregationConverter,
            IPrimaryKeyAggregationConverter primaryKeyAggregationConverter,
            IRowCountAggregationConverter rowCountAggregationConverter) {
            this.aggregationConverter = aggregationConverter;
            this.primaryKeyAggregationConverter = primaryKeyAggregationConverter;
            this.rowCountAggregationConverter = rowCountAggregationConverter;
        }

        /// <summary>
        /// Converts a domainModel to serialization model when not null.
        /// </summary>
        protected override SAggregateSettings ToSerializationModelWhenNotNull(AggregateSettings domainModel) {
            // Aggregations is materialized with ToList, so each column conversion runs exactly
            // once here. A null ColumnSettings makes Select throw ArgumentNullException.
            return new SAggregateSettings {
                Aggregations = domainModel.ColumnSettings.Select(c => aggregationConverter.ToSerializationModel(c)).ToList(),
                PrimaryKeySettings = primaryKeyAggregationConverter.ToSerializationModel(domainModel.PrimaryKeySettings),
                RowCountSettings = rowCountAggregationConverter.ToSerializationModel(domainModel.RowCountSettings),
                Template = domainModel.Template.ConvertByText<AggregationTemplate, SAggregationTemplate>()
            };
        }

        /// <summary>
        /// Converts a serializationModel to domain model when not null.
        /// </summary>
        protected override AggregateSettings ToDomainModelWhenNotNull(SAggregateSettings serializationModel) {
            // This Select is deferred. No column is converted until the AggregateSettings
            // constructor enumerates cs, and the conversion runs again on each later enumeration.
            // A null Aggregations list throws ArgumentNullException at once.
            IEnumerable<AggregationColumnSettings> cs = serializationModel.Aggregations.Select(a => aggregationConverter.ToDomainModel(a));
            RowCountAggregationColumnSettings rowCountSettings = rowCountAggregationConverter.ToDomainModel(serializationModel.RowCountSettings);

            // Constructor arguments are positional: primary key settings, row count settings,
            // column settings, then template. The primary key conversion runs while the arguments
            // are evaluated, so it comes after the row count conversion above.
            return new AggregateSettings(
                primaryKeyAggregationConverter.ToDomainModel(serializationModel.PrimaryKeySettings),
                rowCountSettings,
                cs,
                serializationModel.Template.ConvertByText<SAggregationTemplate, AggregationTemplate>());
        }
    }
}
