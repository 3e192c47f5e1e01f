/*
 * Converts a warehouse HistoryTableSchema to and from SHistoryTableSchema. Every key column, every
 * tracked column and the revision, revision start and revision end columns pass through the
 * injected column converter one at a time. Select keeps list order, so key and tracked columns
 * come back in the order they were stored. ToList builds new lists in each direction. A null Keys
 * or TrackedColumns makes Select throw ArgumentNullException.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph;

using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    [SingleInstance(As = [typeof(IHistoryTableSchemaConverter)])]
    internal class HistoryTableSchemaConverter : IHistoryTableSchemaConverter
    {
        /// <summary>
        /// Set once in the constructor and shared by both conversion directions.
        /// </summary>
        private IWarehouseTableColumnConverter _warehouseTableColumnConverter;

        public HistoryTableSchemaConverter(IWarehouseTableColumnConverter warehouseTableColumnConverter)
        {
            _warehouseTableColumnConverter = warehouseTableColumnConverter;
        }

        public SHistoryTableSchema ToSerializationModel(Core.Warehouse.HistoryTableSchema domain)
        {
            return new SHistoryTableSchema
            {
                Keys = domain.Keys.Select(_warehouseTableColumnConverter.ToSerializationModel).ToList(),
                TrackedColumns = domain.TrackedColumns.Select(_warehouseTableColumnConverter.ToSerializationModel).ToList(),
                Revision = _warehouseTableColumnConverter.ToSerializationModel(domain.Revision),
                RevisionStart = _warehouseTableColumnConverter.ToSerializationModel(domain.RevisionStart),
                RevisionEnd = _warehouseTableColumnConverter.ToSerializationModel(domain.RevisionEnd),
            };
        }

        public Core.Warehouse.HistoryTableSchema ToDomainModel(SHistoryTableSchema serialization)
        {
            // The three revision columns are passed after the two lists: revision, then start,
            // then end. This mirrors the properties of the serialized model.
            return new Warehouse.HistoryTableSchema(
                serialization.Keys.Select(_warehouseTableColumnConverter.ToDomainModel).ToList(),
                serialization.TrackedColumns.Select(_warehouseTableColumnConverter.ToDomainModel).ToList(),
                 _warehouseTableColumnConverter.ToDomainModel(serialization.Revision),
                _warehouseTableColumnConverter.ToDomainModel(serialization.RevisionStart),
                _warehouseTableColumnConverter.ToDomainModel(serialization.RevisionEnd));
        }
    }
}
