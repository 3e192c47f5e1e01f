using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.SqlGraph;
using ObmeDor.Core.Warehouse;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

[SingleInstance(As = new[] { typeof(IPublishedWarehouseRelationshipDropper) })]
public class PublishedWarehouseRelationshipDropper : IPublishedWarehouseRelationshipDropper
{
    /// <summary>
    /// This method is used to drop all relationships before we drop the tables they reference. It's necessary because that's what MSSQL expects us to do.
    /// </summary>
    /// <param name="tableIds">Any relationships that have the ToTable referencing one of these tables will get dropped.</param>
    public void DropRelationshipsThatReferenceTables(IEnumerable<NamedTableId> tableIds, IWarehouseCommandExecutor commandExecutor, ILogger logger, System.Threading.CancellationToken cancellationToken)
    {
        // Create a Lookup for efficient lookups by TableName
        var allWarehouseRelationships = commandExecutor.GetRelationships(logger, cancellationToken).ToLookup(r => r.ToTableId);

        // Duplicate table ids are removed, so a constraint is never dropped twice because its
        // table was listed twice. Each constraint is dropped on its FromTableId, the table that
        // owns it.
        tableIds.Distinct().SelectMany(tableName => allWarehouseRelationships[tableName])
            .ForEach(
                relationship =>
                {
                commandExecutor.DropConstraint(relationship.ConstraintName, relationship.FromTableId, logger, cancellationToken);
            }
        );
    }
}
