/*
 * Relates resolved reporting relationship mappings to the columns of a composite primary key.
 * Three members take a mapping list and the key columns, to test whether every key column is
 * covered, list the uncovered ones or order foreign key database names; one derives a composite
 * foreign key column name from a whole relationship.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICompositeKeyColumnHelper
{
    string GetCompositeForeignKeyColumnName(IResolvedReportingRelationship cubeRelationship);

    IEnumerable<string> GetOrderedForeignKeyColumnDatabaseNames(
        IReadOnlyList<ResolvedReportingRelationshipMapping> mappings,
        IReadOnlyList<IColumn> primaryKeyColumns);

    bool AllMappingsPresent(
        IReadOnlyList<ResolvedReportingRelationshipMapping> mappings,
        IReadOnlyList<IColumn> primaryKeyColumns);

    IReadOnlyList<IColumn> AllUnmappedKeyColumns(
        IReadOnlyList<ResolvedReportingRelationshipMapping> mappings,
        IEnumerable<IColumn> primaryKeyColumns);
}
