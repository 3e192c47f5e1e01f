using System.Collections.Generic;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// This describes tableau workbooks that pelvazo pushed.
/// </summary>
public interface ITableauPublishedWorkbookResourceMappings
{
    /// <summary>
    /// Loads the mappings, and must be called before they are read.
    /// </summary>
    void Initialize();
    PushedWorkbook Retrieve(RepositoryId oldRepoId);
    void Save(RepositoryId oldRepoId, PushedWorkbook workbook);
    IDictionary<RepositoryId, PushedWorkbook> GetWorkbookMappings();
}
