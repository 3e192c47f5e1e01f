/*
 * Stores published roles as rows keyed by role id, each holding a role name and a SQL user name,
 * in the warehouse table described by PublishedModelRolesRepositorySchema. The public methods
 * forward to a generic StateRepository. The nested actions class supplies the table-specific
 * pieces that StateRepository is given: an equality constraint on the id column, readers that turn
 * a row into a key and a value, and an insert builder. Ids are written as Guid strings with
 * ToString and read back with Guid.Parse.
 */
using System.Collections.Immutable;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Security.Warehouse;

/// <summary>
/// Implements the published-roles metadata repository.
/// </summary>
[NoAutomaticRegistration]
internal class PublishedModelRolesRepository : IPublishedModelRolesRepository
{
    /// <summary>
    /// These names must equal the column names declared in PublishedModelRolesRepositorySchema,
    /// because every constraint, row lookup and insert below addresses columns by these strings.
    /// </summary>
    private const string RoleIdColumn = "RoleId";
    private const string RoleNameColumn = "RoleName";
    private const string SqlUserNameColumn = "SqlUserName";

    private readonly StateRepository<Guid, PublishedRoleValue> _stateRepository;

    public PublishedModelRolesRepository(IWarehouseCommandExecutor executor)
    {
        // The executor is captured once here, so every call on this instance runs through the same
        // warehouse command executor.
        _stateRepository = new StateRepository<Guid, PublishedRoleValue>(
            PublishedModelRolesRepositorySchema.TableId,
            PublishedModelRolesRepositorySchema.TableSchema,
            new PublishedModelRolesRepositoryActions(),
            executor);
    }

    /// <inheritdoc />
    public PublishedRole? GetPublishedRole(Guid roleId, CancellationToken cancellationToken)
    {
        return _stateRepository.Get(roleId, cancellationToken)
            .Safe(value => FromRepository(roleId, value));
    }

    /// <inheritdoc />
    public void SetPublishedRole(Guid roleId, string roleName, string sqlUserName)
    {
        _stateRepository.Set(roleId, new PublishedRoleValue(roleName, sqlUserName));
    }

    /// <inheritdoc />
    public void RemovePublishedRole(Guid roleId)
    {
        _stateRepository.Remove(roleId);
    }

    /// <inheritdoc />
    public IEnumerable<PublishedRole> GetAll(CancellationToken cancellationToken)
    {
        // Select is deferred, so each pair becomes a PublishedRole only as the caller enumerates
        // the result.
        return _stateRepository.GetAll(cancellationToken)
            .Select(pair => FromRepository(pair.Key, pair.Value));
    }

    private record PublishedRoleValue(string RoleName, string SqlUserName);

    private static PublishedRole FromRepository(Guid key, PublishedRoleValue value)
    {
        return new PublishedRole(key, value.RoleName, value.SqlUserName);
    }

    private class PublishedModelRolesRepositoryActions : IStateRepositoryActions<Guid, PublishedRoleValue>
    {
        public IConstraint GenerateKeyConstraint(Guid key)
        {
            // Matches rows whose RoleId equals the key's string form, which is the same form
            // GenerateInsert writes.
            return new QTwoExpressionConstraint(
                new QColumn(RoleIdColumn),
                ConstraintOperator.Equal,
                new QLiteral(
                    PublishedModelRolesRepositorySchema.RoleIdDataType,
                    key.ToString()));
        }

        public Guid GetKeyFromRow(IDataRow row, IDataTableSchema schema)
        {
            // Guid.Parse throws a FormatException on a stored id that is not a valid Guid string.
            return Guid.Parse((string)row[schema.Ordinal(RoleIdColumn)]);
        }

        public PublishedRoleValue GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            return new PublishedRoleValue(
                (string)row[schema.Ordinal(RoleNameColumn)],
                (string)row[schema.Ordinal(SqlUserNameColumn)]);
        }

        public QInsert GenerateInsert(PelvazoTableId tableId, Guid key, PublishedRoleValue value)
        {
            var query = new QInsert(tableId);

            // The key is written in the default ToString format, such as
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301, which GetKeyFromRow parses back.
            query.AddColumnValuePair(new QColumn(RoleIdColumn), new QLiteral(
                PublishedModelRolesRepositorySchema.RoleIdDataType,
                key.ToString()));
            query.AddColumnValuePair(new QColumn(RoleNameColumn), new QLiteral(
                PublishedModelRolesRepositorySchema.PropertiesDataType,
                value.RoleName));
            query.AddColumnValuePair(new QColumn(SqlUserNameColumn), new QLiteral(
                PublishedModelRolesRepositorySchema.PropertiesDataType,
                value.SqlUserName));

            return query;
        }
    }
}
