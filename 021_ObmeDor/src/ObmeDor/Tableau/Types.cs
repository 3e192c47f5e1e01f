using System;
using Microsoft.FSharp.Collections;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Tableau
{
    /// <summary>
    /// Repository id (content URL) of a data source or workbook on Tableau Server, as its
    /// repository-location element names it.
    /// </summary>
    [Serializable]
    public sealed class RepositoryId : TypedString
    {
        public RepositoryId(string id) : base(id) { }

        public string Id => Value;
    }

    /// <summary>
    /// Repository id a workbook's data source had before its data source was published again.
    /// </summary>
    [Serializable]
    public sealed class OriginalDatasourceId : TypedString
    {
        public OriginalDatasourceId(string id) : base(id) { }
    }

    /// <summary>
    /// Repository id of the data source as published.
    /// </summary>
    [Serializable]
    public sealed class NewDatasourceId : TypedString
    {
        public NewDatasourceId(string id) : base(id) { }
    }

    /// <summary>
    /// Where a workbook's data source now lives: its published name, the server host and port,
    /// and its new repository id.
    /// </summary>
    public sealed class DatasourceMappingInfo
    {
        public DatasourceMappingInfo(string name, string host, int port, NewDatasourceId newDatasourceId)
        {
            Name = name;
            Host = host;
            Port = port;
            NewDatasourceId = newDatasourceId;
        }

        public string Name { get; }
        public string Host { get; }
        public int Port { get; }
        public NewDatasourceId NewDatasourceId { get; }
    }

    /// <summary>
    /// A table a data source reads, from its "[schema].[table]" relation.
    /// </summary>
    public sealed class DatasourceTable
    {
        public DatasourceTable(string schema, string table)
        {
            Schema = schema;
            Table = table;
        }

        public string Schema { get; }
        public string Table { get; }

        public override bool Equals(object obj) => obj is DatasourceTable other && other.Schema == Schema && other.Table == Table;

        public override int GetHashCode() => (Schema, Table).GetHashCode();

        public override string ToString() => $"[{Schema}].[{Table}]";
    }

    /// <summary>
    /// The warehouse a data source is pointed at before it is published.
    /// </summary>
    public sealed class DatasourceWarehouseInformation
    {
        public DatasourceWarehouseInformation(string server, string caption, string databaseName, string username)
        {
            Server = server;
            Caption = caption;
            DatabaseName = databaseName;
            Username = username;
        }

        public string Server { get; }
        public string Caption { get; }
        public string DatabaseName { get; }
        public string Username { get; }
    }

    /// <summary>
    /// What a data source file says about itself.
    /// </summary>
    public sealed class TableauDatasourceSummary
    {
        public TableauDatasourceSummary(Maybe<RepositoryId> repositoryId, string caption, string databaseName, string server, FSharpList<DatasourceTable> tables)
        {
            RepositoryId = repositoryId;
            Caption = caption;
            DatabaseName = databaseName;
            Server = server;
            Tables = tables;
        }

        public Maybe<RepositoryId> RepositoryId { get; }
        public string Caption { get; }
        public string DatabaseName { get; }
        public string Server { get; }
        public FSharpList<DatasourceTable> Tables { get; }
    }

    /// <summary>
    /// A workbook data source that has no repository-location, so it cannot be matched with a
    /// published data source.
    /// </summary>
    public sealed class DatasourceDoesNotHaveRepositoryLocation
    {
        public DatasourceDoesNotHaveRepositoryLocation(string datasourceName)
        {
            DatasourceName = datasourceName;
        }

        public string DatasourceName { get; }
    }

    /// <summary>
    /// A workbook data source whose repository id has no entry in the data source mapping.
    /// </summary>
    public sealed class CouldNotFindDatasourceMapping
    {
        public CouldNotFindDatasourceMapping(string datasourceName, RepositoryId repositoryId)
        {
            DatasourceName = datasourceName;
            RepositoryId = repositoryId;
        }

        public string DatasourceName { get; }
        public RepositoryId RepositoryId { get; }
    }

    public abstract class WorkbookUpdateError
    {
        private WorkbookUpdateError() { }

        public static WorkbookUpdateError NewDatasourceDoesNotHaveRepositoryLocation(Tableau.DatasourceDoesNotHaveRepositoryLocation item) =>
            new DatasourceDoesNotHaveRepositoryLocation(item);

        public static WorkbookUpdateError NewCouldNotFindDatasourceMapping(Tableau.CouldNotFindDatasourceMapping item) =>
            new CouldNotFindDatasourceMapping(item);

        public sealed class DatasourceDoesNotHaveRepositoryLocation : WorkbookUpdateError
        {
            internal DatasourceDoesNotHaveRepositoryLocation(Tableau.DatasourceDoesNotHaveRepositoryLocation item) { this.item = item; }
            internal readonly Tableau.DatasourceDoesNotHaveRepositoryLocation item;
            public Tableau.DatasourceDoesNotHaveRepositoryLocation Item => item;
        }

        public sealed class CouldNotFindDatasourceMapping : WorkbookUpdateError
        {
            internal CouldNotFindDatasourceMapping(Tableau.CouldNotFindDatasourceMapping item) { this.item = item; }
            internal readonly Tableau.CouldNotFindDatasourceMapping item;
            public Tableau.CouldNotFindDatasourceMapping Item => item;
        }
    }

    /// <summary>
    /// Server, credentials and site of one Tableau connection.
    /// </summary>
    public sealed class ConnectionInfo : IConnectionInfo
    {
        public ConnectionInfo(string server, string username, string password, SiteName siteName)
        {
            Server = server;
            Username = username;
            Password = password;
            SiteName = siteName;
        }

        public string Server { get; }
        public string Username { get; }
        public string Password { get; }
        public SiteName SiteName { get; }
    }

    /// <summary>
    /// The data source is on neither the REST nor the portal API of the server.
    /// </summary>
    public class TableauDatasourceNotFoundException : Exception
    {
        public TableauDatasourceNotFoundException() : base("The Tableau datasource could not be found on the server.") { }
    }

    public class TableauUnexpectedResponseFromServerException : Exception
    {
        public TableauUnexpectedResponseFromServerException() : base("Unexpected response from Tableau server.") { }
    }

    public class UsernamePasswordSiteInvalid : Exception
    {
        public UsernamePasswordSiteInvalid() : base("The Tableau username, password or site is invalid.") { }
    }

    public class TableauUnableToFindCsrfTokenException : Exception
    {
        public TableauUnableToFindCsrfTokenException() : base("Tableau Server did not return an XSRF token after login.") { }
    }
}
