using System;
using System.Collections.Generic;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.Tableau
{
    /// <summary>
    /// The stored Tableau mappings of a model: what was published per original repository id and
    /// when each data source was last processed. A new store starts empty.
    /// </summary>
    public class TableauPublishedMappings : ITableauPublishedMappings
    {
        public TableauPublishedMappings()
            : this(new Dictionary<RepositoryId, PushedDatasource>(), new Dictionary<RepositoryId, PushedWorkbook>(), new Dictionary<RepositoryId, DateTime>())
        {
        }

        public TableauPublishedMappings(IDictionary<RepositoryId, PushedDatasource> datasourceMappings,
                                        IDictionary<RepositoryId, PushedWorkbook> workbookMappings,
                                        IDictionary<RepositoryId, DateTime> lastProcessedTimestamp)
        {
            DatasourceMappings = datasourceMappings;
            WorkbookMappings = workbookMappings;
            LastProcessedTimestamp = lastProcessedTimestamp;
        }

        public IDictionary<RepositoryId, PushedDatasource> DatasourceMappings { get; }
        public IDictionary<RepositoryId, PushedWorkbook> WorkbookMappings { get; }
        public IDictionary<RepositoryId, DateTime> LastProcessedTimestamp { get; }
    }
}
