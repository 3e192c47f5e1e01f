/*
 * Maps between domain column names and source database column names, with dimension numbers, for a
 * configured Sage X3 data source. Each public method first selects a name generator from the data
 * source's package id and then delegates the call to it. Every supported package gets the same
 * shared generator.
 */
using Autofac.AttributeExtensions;
using System;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.SageX3.Api;

namespace ObmeDor.DataSource.SageX3.Smart
{
    [SingleInstance(As = new[] { typeof(ISageX3ConfigurableSourceColumnNameGenerator) })]
    public class SageX3ConfigurableSourceColumnNameGenerator : ISageX3ConfigurableSourceColumnNameGenerator
    {
        // A single instance is shared by all three packages and, through the single-instance
        // registration, by every caller.
        private readonly SageX3SourceColumnNameGenerator _sageNameGenerator = new SageX3SourceColumnNameGenerator();

        private ISageX3SourceColumnNameGenerator GetNameGenerator(IConfiguredDataSource dataSource)
        {
            // The case labels must be compile-time constants, so they use the string constants in
            // SageX3Packages. Those constants must stay equal to the matching DataSourcePackageId
            // values.
            switch (dataSource.PackageId.Value)
            {
                case SageX3Packages.SageX3MsSqlServer:
                case SageX3Packages.SageX3Oracle:
                case SageX3Packages.SageX3Cloud:
                    return _sageNameGenerator;
                // Any other package id throws ArgumentOutOfRangeException, including the
                // DataHubTraining id declared in SageX3Packages.
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataSource.PackageId));
            }
        }

        // When no dimension number is passed, the generator receives 0.
        public DatabaseColumnName GetSourceColumnName(DomainColumnName domainColumnName, IConfiguredDataSource dataSource, uint dimensionNumber = 0)
        {
            return GetNameGenerator(dataSource).GetSourceColumnName(domainColumnName, dimensionNumber);
        }

        public int? GetDimensionNumber(DatabaseColumnName databaseColumnName, IConfiguredDataSource dataSource)
        {
            return GetNameGenerator(dataSource).GetDimensionNumber(databaseColumnName);
        }

        public DomainColumnName GetDomainColumnName(DatabaseColumnName databaseColumnName, IConfiguredDataSource dataSource)
        {
            return GetNameGenerator(dataSource).GetDomainColumnName(databaseColumnName);
        }
    }
}
