/*
 * Converts a record of source tables, split into supported and unsupported deletes, between its
 * domain and serialization forms. Each table id in both lists passes through the injected table id
 * converter, and the list order is kept.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    /// <summary>
    /// Autofac registers one shared instance, exposed only as
    /// ISupportedSourceDeletesTablesConverter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISupportedSourceDeletesTablesConverter) })]
    public class SupportedSourceDeletesTablesConverter
        : ReferenceTypeConverter<SupportedSourceDeleteTables, SSupportedSourceDeleteTables>,
        ISupportedSourceDeletesTablesConverter
    {
        // Converts each table id in both lists, in both directions.
        private INamedSourceTableIdConverter namedSourceTableIdConverter;

        public SupportedSourceDeletesTablesConverter(INamedSourceTableIdConverter namedSourceTableIdConverter)
        {
            this.namedSourceTableIdConverter = namedSourceTableIdConverter;
        }

        protected override SSupportedSourceDeleteTables ToSerializationModelWhenNotNull(SupportedSourceDeleteTables domainModel)
        {
            return new SSupportedSourceDeleteTables()
            {
                SupportedTables = domainModel.SupportedTables.Select(t => namedSourceTableIdConverter.ToSerializationModel(t)).ToList(),
                UnsupportedTables = domainModel.UnsupportedTables.Select(t => namedSourceTableIdConverter.ToSerializationModel(t)).ToList()
            };
        }

        protected override SupportedSourceDeleteTables ToDomainModelWhenNotNull(SSupportedSourceDeleteTables serializationModel)
        {
            // The constructor takes the supported list first, so swapping these arguments would
            // swap the two lists; a null list makes Select throw.
            return new SupportedSourceDeleteTables(
                serializationModel.SupportedTables.Select(t => namedSourceTableIdConverter.ToDomainModel(t)).ToList(),
                serializationModel.UnsupportedTables.Select(t => namedSourceTableIdConverter.ToDomainModel(t)).ToList());
        }
    }
}
