using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;

using static Pelvazo.Text.StringExtensions;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Creates <see cref="ImplicitPelvazoTableReference"/>s from the Table nodes in a
    /// <see cref="ISqlCommandNode"/>.
    /// </summary>
    /// <remarks>
    /// <para>Visits a SQL command tree and finds references to Pelvazo pipeline staging and warehouse
    /// tables, wrapping them in an <see cref="ImplicitPelvazoTableReference"/>. This is necessary
    /// because not all SQL commands carry explicit information about Pelvazo pipelines -- e.g. Loader
    /// pipelines don't reference their warehouse table in their WarehouseOutputPipelineStep.
    /// </para>
    /// <para>Only handles table references created by TableNameLink controls and parsed into
    /// the appropriate <see cref="ITableNode"/>s by <see cref="ISqlModelFactory"/>. Internal
    /// references to staging tables, such as those used by Core pipelines when querying staging
    /// columns, will not be caught by this visitor.
    /// </para>
    /// </remarks>
    internal class ImplicitPelvazoTableReferenceFactory
    {
        private readonly INamedTableIdResolver warehouseSchemaInfo;
        private readonly IReadOnlyList<IPipeline> allPipelines;

        public ImplicitPelvazoTableReferenceFactory(
            INamedTableIdResolver warehouseSchemaInfo,
            IReadOnlyList<IPipeline> allPipelines)
        {
            this.warehouseSchemaInfo = warehouseSchemaInfo;
            this.allPipelines = allPipelines;
        }

        /// <summary>
        /// Only bare identifiers and schema-qualified names are checked; IN tables and explicit
        /// pipeline table nodes yield no implicit reference, so they are never reported as
        /// warehouse or staging references.
        /// </summary>
        public ImplicitPelvazoTableReference? CreateReference(ITableNode? tableNode) =>
            tableNode.Match(
                identifier => Visit(identifier),
                qualifiedTableName => Visit(qualifiedTableName),
                inTableNode => null,
                pipelineTableNode => null);

        /// <summary>
        /// A bare identifier carries no schema, so it is matched against the table part of every
        /// pipeline's warehouse table, and any hit is reported as a warehouse table.
        /// </summary>
        private ImplicitPelvazoTableReference? Visit(IdentifierNode identifierNode)
        {
            // If this is a reference to the query-scoped staging table, we won't create an
            // implicit reference, because this isn't a real pipeline -- it's the query-scoped
            // working set of data for the current pipeline.
            var isPipelineTable = IsPipelineTableName(identifierNode.Value);
            if (!isPipelineTable)
                return null;

            var reference = new ImplicitPelvazoTableReference(
                identifierNode.Value,
                PelvazoTableType.Warehouse,
                identifierNode.Location);

            return reference;
        }

        /// <summary>
        /// Warehouse tables are checked first, so a name matching both a warehouse and a staging
        /// table is reported as Warehouse.
        /// </summary>
        private ImplicitPelvazoTableReference? Visit(QualifiedTableNameNode qualifiedTableNameNode)
        {
            // If this is a parsed pipeline name, create a reference from it.
            var warehouseTableIds = ResolveWarehouseTableIds();
            // Both schema and table must match, ignoring case; a name that matches only the table
            // part falls through to the staging check.
            var isPipelineTable = warehouseTableIds.Any(w => TableMatches(qualifiedTableNameNode, w));
            if (isPipelineTable)
            {
                var reference = new ImplicitPelvazoTableReference(
                    qualifiedTableNameNode.Table,
                    PelvazoTableType.Warehouse,
                    qualifiedTableNameNode.Location);

                return reference;
            }

            // If this is a parsed staging table name.
            var stagingTableIds = ResolveStagingTableIds();
            var isStagingTable = stagingTableIds.Any(s => TableMatches(qualifiedTableNameNode, s));
            if (isStagingTable)
            {
                var reference = new ImplicitPelvazoTableReference(
                    qualifiedTableNameNode.Table,
                    PelvazoTableType.Staging,
                    qualifiedTableNameNode.Location);

                return reference;
            }

            return null;
        }

        /// <summary>
        /// Resolved again on every call rather than cached, so each lookup reflects the current
        /// pipeline list; each pipeline yields one staging table id derived from its pipeline
        /// name's Database.
        /// </summary>
        private IEnumerable<NamedTableId> ResolveStagingTableIds() =>
            allPipelines.Select(p => warehouseSchemaInfo.Resolve(new LoaderFinalStagingTableId(p.DerivedPipelineName.Database)));

        private IEnumerable<NamedTableId> ResolveWarehouseTableIds() =>
            allPipelines.Select(p => warehouseSchemaInfo.Resolve(p.WarehouseTableId));

        private static bool TableMatches(QualifiedTableNameNode node, NamedTableId resolvedTableId) =>
            node.Schema.EqualsIgnoreCase(resolvedTableId.Schema)
            && node.Table.EqualsIgnoreCase(resolvedTableId.Table);

        /// <summary>
        /// Compares the table part only, so any schema in the resolved id is ignored here.
        /// </summary>
        private bool IsPipelineTableName(string tableName) =>
            ResolveWarehouseTableIds().Any(t => t.Table.EqualsIgnoreCase(tableName));
    }
}
