/*
 * Lists the table names of a tabular model: one per pipeline, taken from its database name, plus
 * the names of non-default cube relationships.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.TabularModel
{
    /// <summary>
    /// Defines all the tables in a semantic tabular model.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITableProvider) })]
    public class TableProvider : ITableProvider
    {
        public IReadOnlyList<string> Tables(IReadOnlyModel model)
        {
            // Passes every pipeline in the model, without checking whether it is enabled for
            // tabular.
            return TablesInRole(model.AllPipelines);
        }

        public IReadOnlyList<string> TablesInRole(IReadOnlyList<IPipeline> pipelinesInSchema)
        {
            var tables = pipelinesInSchema.Select(p => p.DerivedPipelineName.Database.Value);
            // Every non-default relationship adds a table named after the relationship.
            var rolePlayingRelationshipTables = pipelinesInSchema.SelectMany(p => p.CubeRelationships)
                                                                 .Where(r => !r.IsDefaultRelationship)
                                                                 .Select(r => r.Name.Value);
            
            // Distinct uses case-sensitive string equality, so a relationship name equal to a
            // pipeline's table name yields one entry.
            return tables.Concat(rolePlayingRelationshipTables)
                         .Distinct()
                         .ToList();
        }
    }
}
