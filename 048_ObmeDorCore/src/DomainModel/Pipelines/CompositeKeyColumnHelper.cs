/*
 * Builds the database column names used for composite keys and checks that a relationship's
 * mappings cover a primary key's columns one to one. GetOrderedForeignKeyColumnDatabaseNames
 * depends on AllMappingsPresent. That method compares counts first and then uses
 * AllUnmappedKeyColumns to find primary key columns that no mapping points at. The class keeps no
 * state, and the container registers it as a single shared instance.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines;

[SingleInstance(As = new[] { typeof(ICompositeKeyColumnHelper) })]
public class CompositeKeyColumnHelper : ICompositeKeyColumnHelper
{
    private const int MaxNameLength = 80;

    public const string CompositePrimaryKeyColumnName = "Pelvazo_Concatenated_PK";

    public const string CompositePrimaryKeyLiteModeColumnName = "Pelvazo_LiteMode_PK";

    private const string CompositeKeyForeignKeyColumnPrefix = "Pelvazo_CFK_";

    public string GetCompositeForeignKeyColumnName(IResolvedReportingRelationship cubeRelationship)
    {
        string value = CompositeKeyForeignKeyColumnPrefix + cubeRelationship.Name.DefaultCultureValue;
        // The prefix takes 12 of the 80 characters, so only the first 68 characters of the
        // relationship name survive. Two names that agree on those 68 characters give the same
        // column name.
        return value.Truncate(MaxNameLength);
    }

    public IEnumerable<string> GetOrderedForeignKeyColumnDatabaseNames(IReadOnlyList<ResolvedReportingRelationshipMapping> mappings, IReadOnlyList<IColumn> primaryKeyColumns)
    {
        // Throws unless each primary key column is mapped. If mappings repeat one primary key
        // column, the counts can still match while another column is left unmapped, and this guard
        // then throws.
        if (!AllMappingsPresent(mappings, primaryKeyColumns))
        {
            throw new InvalidOperationException("the number of columns must be the same on both sides of the relationship");
        }
        Dictionary<ColumnId, int> primaryKeyColumnOrderLookup = new Dictionary<ColumnId, int>();
        primaryKeyColumns.ForEach(delegate(IColumn column, int i)
        {
            primaryKeyColumnOrderLookup[column.Id] = i;
        });
        // The query is deferred and runs only when enumerated. Each mapping's foreign key is
        // placed at its primary key column's position: primary keys [A, B] with mappings (B→fb,
        // A→fa) give [fa, fb].
        return from mapping in mappings
               orderby primaryKeyColumnOrderLookup[mapping.PrimaryKey.Id]
               select mapping.ForeignKey.Name.Database.Value;
    }

    public bool AllMappingsPresent(IReadOnlyList<ResolvedReportingRelationshipMapping> mappings, IReadOnlyList<IColumn> primaryKeyColumns)
    {
        if (mappings.Count == primaryKeyColumns.Count)
        {
            // True only when the counts are equal and every primary key column id appears among
            // the mappings' primary key ids.
            return AllUnmappedKeyColumns(mappings, primaryKeyColumns).None();
        }
        return false;
    }

    public IReadOnlyList<IColumn> AllUnmappedKeyColumns(IReadOnlyList<ResolvedReportingRelationshipMapping> mappings, IEnumerable<IColumn> primaryKeyColumns)
    {
        // The set of primary key ids the mappings point at; a repeated id collapses to one entry.
        HashSet<ColumnId> mappingNames = (from mapping in mappings
                                          select mapping.PrimaryKey.Id).ToHashSet();
        return primaryKeyColumns.Where((IColumn column) => !mappingNames.Contains(column.Id)).ToList();
    }
}
