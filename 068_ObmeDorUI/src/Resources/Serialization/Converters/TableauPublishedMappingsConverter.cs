/*
 * Converts published mappings between the domain form and the serialization form, in both
 * directions. Datasource and workbook mappings are keyed by the old repository id and hold the new
 * id, the item id and the name; the serialized lists store both ids on each entry. Last processed
 * timestamps map a repository id to its timestamp.
 */
using System.Linq;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.Tableau;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class TableauPublishedMappingsConverter : ReferenceTypeConverter<ITableauPublishedMappings, STableauPublishedMappings>,
        ITableauPublishedMappingsConverter
    {
        protected override ITableauPublishedMappings ToDomainModelWhenNotNull(STableauPublishedMappings serializationModel)
        {
            // ToDictionary throws if two entries share an old repository id, so input with a
            // duplicate key fails to convert rather than dropping one entry.
            var datasourceMappings = serializationModel.DataSources.ToDictionary(d => new RepositoryId(d.OldRepositoryId), d => new PushedDatasource(d.Id, new RepositoryId(d.NewRepositoryId), d.Name));
            var workbookMappings = serializationModel.Workbooks.ToDictionary(d => new RepositoryId(d.OldRepositoryId), d => new PushedWorkbook(d.Id, new RepositoryId(d.NewRepositoryId), d.Name));
            var lastProcessedTimestamps =
                serializationModel.LastProcessedTimestamps.ToDictionary(d => new RepositoryId(d.RepositoryId), d => d.Timestamp);
            return new TableauPublishedMappings(datasourceMappings, workbookMappings, lastProcessedTimestamps);
        }

        protected override STableauPublishedMappings ToSerializationModelWhenNotNull(ITableauPublishedMappings domainModel)
        {
            // Each dictionary entry becomes one list item: the key's Id is written as
            // OldRepositoryId and the value's RepositoryId as NewRepositoryId, mirroring the
            // reading direction above.
            return new STableauPublishedMappings
            {
                DataSources = domainModel.DatasourceMappings.Select(m => new STableauPublishedDataSource
                {
                    Name = m.Value.Name,
                    Id = m.Value.Id,
                    OldRepositoryId = m.Key.Id,
                    NewRepositoryId = m.Value.RepositoryId.Id
                }).ToList(),
                Workbooks = domainModel.WorkbookMappings.Select(m => new STableauPublishedWorkbook
                {
                    Name = m.Value.Name,
                    Id = m.Value.Id,
                    OldRepositoryId = m.Key.Id,
                    NewRepositoryId = m.Value.RepositoryId.Id
                }).ToList(),
                LastProcessedTimestamps = domainModel.LastProcessedTimestamp.Select(kv => new STableauLastProcessedTimestamp
                {
                    RepositoryId = kv.Key.Id,
                    Timestamp = kv.Value
                }).ToList()
            };
        }
    }
}
