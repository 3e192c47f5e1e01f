using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.DataSource.Schema;

/// <summary>
/// A relationship the source system declares between two tables: each mapping pairs an expression
/// on the foreign-key table with one on the primary-key table.
/// </summary>
public class SourceRelationship
{
    public SourceRelationship(VirtualTableId foreignKey, VirtualTableId primaryKey, IReadOnlyList<SourceRelationshipMapping> mappings)
    {
        ForeignKey = foreignKey;
        PrimaryKey = primaryKey;
        Mappings = mappings;
    }

    public string Name { get; set; }

    public VirtualTableId ForeignKey { get; }

    public VirtualTableId PrimaryKey { get; }

    public IReadOnlyList<SourceRelationshipMapping> Mappings { get; }
}

public record SourceRelationshipMapping(ISourceRelationshipMappingExpression ForeignKey, ISourceRelationshipMappingExpression PrimaryKey);
