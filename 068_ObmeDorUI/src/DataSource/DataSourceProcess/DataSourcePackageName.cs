/*
 * Value type that names a data source package by id and semantic version; two instances are equal
 * only when both parts match.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess;

using System;
using global::NuGet;
using ObmeDor.Core.Source;

public class DataSourcePackageName : IEquatable<DataSourcePackageName>, IPackageName
{
    public DataSourcePackageName(DataSourcePackageId id, SemanticVersion version)
    {
        this.Id = id;
        this.Version = version;
    }

    public DataSourcePackageId Id { get; }

    /// <summary>
    /// Returning the typed id as a string depends on DataSourcePackageId converting to string.
    /// </summary>
    string IPackageName.Id => this.Id;

    public SemanticVersion Version { get; }
    public bool Equals(DataSourcePackageName? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return this.Id.Equals(other.Id) && this.Version.Equals(other.Version);
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The exact runtime type must match, so an instance of a derived type never equals this
        // one.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.Equals((DataSourcePackageName)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Unchecked lets the multiply by 397 wrap on overflow instead of throwing, and it
            // mixes the id hash before the version hash is XORed in.
            return (this.Id.GetHashCode() * 397) ^ this.Version.GetHashCode();
        }
    }
}
