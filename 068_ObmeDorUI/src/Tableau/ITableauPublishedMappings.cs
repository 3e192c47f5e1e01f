/*
 * Records, per repository id, which datasource and workbook were pushed to Tableau and when each
 * was last processed.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.Tableau
{
    public interface ITableauPublishedMappings
    {
        /// <summary>
        /// These are mutable dictionaries, so implementations share state with any caller that adds
        /// or replaces entries.
        /// </summary>
        IDictionary<RepositoryId, PushedDatasource> DatasourceMappings { get; }
        IDictionary<RepositoryId, PushedWorkbook> WorkbookMappings { get; }
        IDictionary<RepositoryId, DateTime> LastProcessedTimestamp { get; }
    }
}
