/*
 * Maps column names in both directions between the domain and a configured Sage X3 data source's
 * database, and reads a dimension number from a database column name.
 */
using Autofac.AttributeExtensions;
using System;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.SageX3.Api;


namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// What SageX3ConfigurableSourceColumnNameGenerator offers its callers (written from it).
    /// </summary>
    public interface ISageX3ConfigurableSourceColumnNameGenerator
    {
        /// <summary>
        /// Callers that leave out dimensionNumber pass 0.
        /// </summary>
        DatabaseColumnName GetSourceColumnName(DomainColumnName domainColumnName, IConfiguredDataSource dataSource, uint dimensionNumber = 0);
        /// <summary>
        /// Returns int? while GetSourceColumnName takes a uint, so callers must convert between the
        /// two.
        /// </summary>
        int? GetDimensionNumber(DatabaseColumnName databaseColumnName, IConfiguredDataSource dataSource);
        DomainColumnName GetDomainColumnName(DatabaseColumnName databaseColumnName, IConfiguredDataSource dataSource);
    }
}
