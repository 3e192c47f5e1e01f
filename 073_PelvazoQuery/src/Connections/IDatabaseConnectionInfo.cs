using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// An interface to a set of known properties that can be used for a connection.
    /// </summary>
    public interface IDatabaseConnectionInfo
    {
        /// <summary>
        /// Gets or sets the server connection information.
        /// </summary>
        /// <value>The server connection information.</value>
        IServerConnectionInfo ServerConnectionInfo { [NotNull] get; set; }

        /// <summary>
        /// Gets the server.
        /// </summary>
        /// <value>The server.</value>
        string Server { get; }

        /// <summary>
        /// Gets or sets the name of the database.
        /// </summary>
        /// <value>The name of the database.</value>
        string DatabaseName { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        bool IsValid { get; }

        /// <summary>
        /// Gets the database comparison string.  This is used to decide whether two connections are physically
        /// pointing to the same database.
        /// </summary>
        /// <value>The database comparison string.</value>
        string DatabaseComparisonString { get; }

        /// <summary>
        /// Gets the storage engine.
        /// </summary>
        /// <value>The storage engine.</value>
        StorageEngine StorageEngine { get; }

        /// <summary>
        /// Gets the name of the role to be used instead of the one from the annotation configuration.
        /// </summary>
        /// <value>The name of the role override.</value>
        string RoleOverride { get; }

        /// <summary>
        /// Gets a value indicating whether annotation security is disabled.
        /// </summary>
        /// <value><c>true</c>if annotation security is disabled; otherwise, <c>false</c>.</value>
        bool DisableAnnotationSecurity { get; }

        /// <summary>
        /// Checks that this connection can be used and fails if it cannot. IsValid reports the same
        /// condition without failing, so callers that only need to test the connection should read
        /// IsValid instead.
        /// </summary>
        void EnsureValid();

        /// <summary>
        /// Makes a shallow copy of this IDatabaseConnectionInfo object.
        /// </summary>
        /// <returns>A new IDatabaseConnectionInfo object.</returns>
        IDatabaseConnectionInfo ShallowCopy();

        /// <summary>
        /// Indicates if a query description returned from this database should return Hidden objects.
        /// </summary>
        /// <value>true if the query description should return hidden objects, otherwise false.</value>
        bool DatabaseReturnsHiddenObjects { get; }
    }
}
