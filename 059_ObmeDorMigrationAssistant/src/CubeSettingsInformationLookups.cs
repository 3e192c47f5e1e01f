using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.MigrationAssistant.CubeXpress;
using ObmeDor.MigrationAssistant.CubeXpress.StagingModel;

namespace ObmeDor.MigrationAssistant
{
    public partial class CubeSettingsInformationProvider
    {
        /// <summary>
        /// The lookups of one denormalized table: each of its columns, named in the host table by its denormalized
        /// name, comes from the column its (first) parent reference ends in, in the denormalized source table;
        /// the relationship path goes from the host table through the relationships the table names, in order.
        /// </summary>
        private static IEnumerable<CubeSettingsLookupInformation> CreateLookupInformation(RDenormalizationTable denormTable,
            IDictionary<string, RRelationship> relationshipLookup, IDictionary<string, CubeSettingsTable> tableLookup,
            IStagingTableIdToNamedTableIdConverter tableIdConverter, ITableColumnNameProvider tableColumnNameProvider)
        {
            var hostTableId = tableIdConverter.Convert(denormTable.HostTable);
            var sourceTableId = tableIdConverter.Convert(denormTable.SourceTable);
            var relationshipPath = denormTable.RelationshipPath
                .Select(id => CreateRelationshipInformation(tableLookup, relationshipLookup.Get(id), tableIdConverter, tableColumnNameProvider))
                .ToArray();

            return denormTable.Columns.Select(c => new CubeSettingsLookupInformation(
                hostTableId,
                tableColumnNameProvider.GetColumnName(c.DenormalizedId, hostTableId),
                tableColumnNameProvider.GetColumnName(c.ParentColumnReferences.First().Path.OfType<PathSetItem>().Last().Id, sourceTableId),
                relationshipPath));
        }
    }
}
