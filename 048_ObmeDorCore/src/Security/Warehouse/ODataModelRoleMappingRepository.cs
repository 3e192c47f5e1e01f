/*
 * Keeps one warehouse row per role id, holding the role's name and a JSON mapping of its users and
 * pipelines. The nested actions class tells the generic StateRepository how to match a key, read a
 * key and value from a row, and build an insert. The outer class passes Set, GetAll and RemoveAll
 * through to that state repository. SetPublishedRole flattens the role's members into an all-users
 * flag plus a user array, and GetAll turns that pair back into a members object through
 * CreateUsers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Attributes;
using Newtonsoft.Json;
using OneOf;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Security.Warehouse;

[NoAutomaticRegistration]
internal class ODataModelRoleMappingRepository(IWarehouseCommandExecutor executor) : IODataModelRoleMappingRepository
{
    /// <summary>
    /// Column names come from the schema class, so the table definition and the statements built
    /// here use the same names.
    /// </summary>
    private const string RoleIdColumn = ODataModelRoleMappingRepositorySchema.RoleIdColumn;
    private const string RoleNameColumn = ODataModelRoleMappingRepositorySchema.RoleNameColumn;
    private const string RoleMapping = ODataModelRoleMappingRepositorySchema.RoleMapping;

    /// <summary>
    /// Value stored under each role id: the name goes in its own column, and the mapping is
    /// serialized into the mapping column.
    /// </summary>
    private record ModelRoleMappingValue(string RoleName, MappingDto Mapping);

    private class ODataModelRoleMappingRepositoryActions : IStateRepositoryActions<Guid, ModelRoleMappingValue>
    {
        /// <summary>
        /// Matches rows whose RoleId equals the key's string form, the same form GenerateInsert
        /// writes, so lookups find inserted rows.
        /// </summary>
        public IConstraint GenerateKeyConstraint(Guid key)
        {
            return new QTwoExpressionConstraint(
                new QColumn(RoleIdColumn),
                ConstraintOperator.Equal, 
                new QLiteral(ODataModelRoleMappingRepositorySchema.RoleIdDataType, key.ToString()));
        }

        public Guid GetKeyFromRow(IDataRow row, IDataTableSchema schema)
        {
            // Parses the string that GenerateInsert wrote; the cast requires the RoleId column to
            // come back as a string.
            return Guid.Parse((string)row[schema.Ordinal(RoleIdColumn)]);
        }

        public ModelRoleMappingValue GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            // The mapping column holds JSON from PelvazoToCleanJson in GenerateInsert, so both
            // sides must change together.
            var mappingDto = ((string)row[schema.Ordinal(RoleMapping)]).PelvazoFromCleanJson<MappingDto>();
            return new ModelRoleMappingValue((string)row[schema.Ordinal(RoleNameColumn)], mappingDto);
        }

        /// <summary>
        /// Writes all three columns, with the role name and the JSON mapping both using the string
        /// type taken from PropertiesDataType.
        /// </summary>
        public QInsert GenerateInsert(PelvazoTableId tableId, Guid key, ModelRoleMappingValue value)
        {
            var statement = new QInsert(tableId);
            statement.AddColumnValuePair(new QColumn(RoleIdColumn), new QLiteral(ODataModelRoleMappingRepositorySchema.RoleIdDataType, key.ToString()));
            statement.AddColumnValuePair(new QColumn(RoleNameColumn), new QLiteral(ODataModelRoleMappingRepositorySchema.PropertiesDataType, value.RoleName));
            statement.AddColumnValuePair(new QColumn(RoleMapping), new QLiteral(ODataModelRoleMappingRepositorySchema.PropertiesDataType, value.Mapping.PelvazoToCleanJson()));
            return statement;
        }
    }

    /// <summary>
    /// The field initializer uses the primary-constructor executor, so every call on this
    /// repository goes through the executor it was created with.
    /// </summary>
    private readonly StateRepository<Guid, ModelRoleMappingValue> _stateRepository =
        new(ODataModelRoleMappingRepositorySchema.TableId,
            ODataModelRoleMappingRepositorySchema.TableSchema,
            new ODataModelRoleMappingRepositoryActions(),
            executor);

    public void SetPublishedRole(Guid roleId, string roleName, IODataResolvedModelRoleMembers users, IReadOnlyCollection<PipelineTableName> pipelines)
    {
        // The first Match case is specific members and the second is all members. For example,
        // specific members with ids A and B give AllUsers false and Users [A, B]; all members give
        // AllUsers true and an empty Users array.
        var mapping = new MappingDto
        {
            AllUsers = users.Match(
                _ => false,
                _ => true),
            Users = users.Match(
                specific => specific.UserIds.ToArray(),
                _ => Array.Empty<UserId>()),
            Pipelines = pipelines.ToArray()
        };

        _stateRepository.Set(roleId, new ModelRoleMappingValue(roleName, mapping));
    }

    public IEnumerable<ModelRoleMapping> GetAll(CancellationToken cancellationToken)
    {
        // Select is lazy, so rows are converted to ModelRoleMapping only as the caller enumerates
        // them.
        return _stateRepository
            .GetAll(cancellationToken)
            .Select(kvp =>
            {
                var roleProperties = new ModelRoleMapping(
                    kvp.Key,
                    kvp.Value.RoleName,
                    CreateUsers(kvp.Value.Mapping),
                    kvp.Value.Mapping.Pipelines);

                return roleProperties;
            });
    }

    public void RemoveAll()
    {
        _stateRepository.RemoveAll();
    }

    /// <summary>
    /// The AllUsers flag takes precedence, and Users is ignored whenever it is true, so a row
    /// written for all members reads back as all members.
    /// </summary>
    private static IODataResolvedModelRoleMembers CreateUsers(MappingDto mapping)
    {
        if (mapping.AllUsers)
        {
            return new ODataResolvedModelRoleAllMembers();
        }

        return new ODataResolvedModelRoleSpecificMembers(mapping.Users);
    }

    /// <summary>
    /// Shape serialized into the mapping column; its properties are what the stored JSON holds.
    /// </summary>
    private class MappingDto
    {
        public bool AllUsers { get; set; }
        public UserId[] Users { get; set; }
        public PipelineTableName[] Pipelines { get; set; }
    }
}
