/*
 * Turns domain table and field names into database names for a given data source. It hands them to
 * the shared library's name generator together with that source's invalid identifier characters.
 * Both methods fetch the characters on every call before delegating, so each result uses what the
 * provider returns for that source at call time.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.Source;
using ANameGenerator = Pelvazo.DataSource.DynamicsNav.Api.DynamicsNavDatabaseNameGenerator;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsNavDatabaseNameGenerator) })]
    public class DynamicsNavDatabaseNameGenerator : IDynamicsNavDatabaseNameGenerator
    {
        private IDynamicsNavInvalidIdentifierCharactersProvider _invalidIdentifierCharactersProvider;
        // Created once per instance and reused for both table and field names. It receives the
        // invalid characters as an argument rather than holding them.
        private readonly ANameGenerator _innerNameGenerator;

        public DynamicsNavDatabaseNameGenerator(IDynamicsNavInvalidIdentifierCharactersProvider invalidIdentifierCharactersProvider)
        {
            _invalidIdentifierCharactersProvider = invalidIdentifierCharactersProvider;
            _innerNameGenerator = new ANameGenerator();
        }

        public async ValueTask<DatabaseTableName> ToDatabaseTableName(DomainTableName tableName, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var invalidIdentifierCharacters = await  _invalidIdentifierCharactersProvider.GetInvalidIdentifierCharacters(dataSource, cancellationToken).ConfigureAwait(false);            
            return _innerNameGenerator.ToDatabaseTableName(tableName, invalidIdentifierCharacters);
        }
        
        public async ValueTask<DatabaseFieldName> ToDatabaseFieldName(DomainFieldName fieldName, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var invalidIdentifierCharacters = await _invalidIdentifierCharactersProvider.GetInvalidIdentifierCharacters(dataSource, cancellationToken).ConfigureAwait(false);
            return _innerNameGenerator.ToDatabaseFieldName(fieldName, invalidIdentifierCharacters);
        }
    }
}
