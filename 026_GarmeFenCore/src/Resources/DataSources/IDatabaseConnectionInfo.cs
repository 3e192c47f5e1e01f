/*
 * Describes a connection to one database on a server: its server connection, database name,
 * validity check, storage engine, role override, annotation-security switch, hidden-object flag
 * and a shallow copy.
 */
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Core.Resources.DataSources;

public interface IDatabaseConnectionInfo
{
	/// <summary>
	/// The setter accepts null through AllowNull, while the getter is declared non-null.
	/// </summary>
	IServerConnectionInfo ServerConnectionInfo { get; [param: AllowNull] set; }

	/// <inheritdoc cref="ISimpleServerConnectionInfo.Server"/>
	string? Server { get; }

	string? DatabaseName { get; set; }

	bool IsValid { get; }

	/// <summary>
	/// A string containing <see cref="Server"/> and <see cref="DatabaseName"/>.
	/// </summary>
	string? DatabaseComparisonString { get; }

	/// <inheritdoc cref="IServerConnectionInfo.StorageEngine"/>
	StorageEngine StorageEngine { get; }

	string? RoleOverride { get; }

	bool DisableAnnotationSecurity { get; }

	void EnsureValid();

	IDatabaseConnectionInfo ShallowCopy();

	bool ReturnHiddenObjects { get; }
}
