using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FSharp.Core;
using Pelvazo.Collections;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Tableau
{
    /// <summary>
    /// Simple interface to handle gathering information from tableau with one connection.
    /// </summary>
    public interface ITableauCommandExecutor: IAsyncDisposable
    {
        /// <summary>
        /// Connection details this executor was created with; every call below runs against this
        /// one connection.
        /// </summary>
        TableauServerConnection ConnectionInfo { get; }
        /// <summary>
        ///  Gets the project with the name.
        /// </summary>
        Task<Maybe<ProjectId>> GetProjectId(ProjectName name, CancellationToken token);
        /// <summary>
        ///  Deletes project with the id
        /// </summary>
        Task<Unit> DeleteProject(ProjectId projectId, CancellationToken token);
        /// <summary>
        ///  Creates a project and returns it.
        /// </summary>
        Task<Project> CreateProject(string name, CancellationToken token);
        /// <summary>
        /// Fetch all projects
        /// </summary>
        Task<IReadOnlyList<Project>> FetchProjects(CancellationToken token);
        /// <summary>
        /// Gets a friendly site name, or just if you have permission to list datasources
        /// </summary>
        Task<string> GetUserFriendlySiteName(CancellationToken token);
        /// <summary>
        /// Pulls in a workbook into the project with the specified name. Overwrites any existing one with
        /// the same name.
        /// </summary>
        Task<PushedWorkbook> PublishWorkbook(string name, string workbookXml, ProjectId projectId, CancellationToken token);
        /// <summary>
        /// Pulls in a datasource with the specified name and replaces any existing one if it exists
        /// </summary>
        Task<PushedDatasource> PublishDataSource(string name, byte[] datasource, ProjectId projectId, string username, string password, CancellationToken token);
        /// <summary>
        /// Returns a datasource for the datasource id.
        /// </summary>
        Task<Maybe<DatasourceInfo>> Datasource(Guid datasourceId, CancellationToken token);
    }
}
