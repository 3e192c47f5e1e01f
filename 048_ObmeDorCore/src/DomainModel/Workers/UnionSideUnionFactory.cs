/*
 * Turns any existing union mapping into a union-side-only mapping for a given union column of a
 * union step. Match selects a builder for each variant, and each builder only works out a name.
 * CreateFromName then pairs that name with the step id, the union column id and that column's data
 * type from the union pipeline's schema. For the two variants that reference a host input column,
 * the name is that column's name after the mapping's update options are applied. A union-side-only
 * mapping keeps its own name.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    [SingleInstance(As = new[] {typeof(IUnionSideUnionFactory)})]
    internal class UnionSideUnionFactory : IUnionSideUnionFactory
    {
        public IUnionSideOnlyUnionMapping CreateFromExisting(IUnionStep step, IUnionMapping existingMapping, ColumnId unionColumnId)
        {
            return existingMapping.Match(
                bothSideUnionMapping => CreateFromBothSide(step, unionColumnId, bothSideUnionMapping),
                hostSideOnlyUnionMapping => CreateFromHostSideOnly(step, unionColumnId, hostSideOnlyUnionMapping),
                unionSideOnlyUnionMapping => CreateFromUnionSideOnly(step, unionColumnId, unionSideOnlyUnionMapping)
            );
        }

        private static IUnionSideOnlyUnionMapping CreateFromBothSide(IUnionStep step, ColumnId unionColumnId, IBothSideUnionMapping unionMapping)
        {
            // The host column is found in the step's input schema by the mapping's InColumnId.
            var inputColumn = step.InputSchema[unionMapping.InColumnId];
            // Applying the update options before reading the name lets renames stored in the
            // mapping carry over into the union-side name.
            var inputColumnWithUpdates = inputColumn.CloneAndUpdate(unionMapping.ColumnUpdateOptions);
            return CreateFromName(step, unionColumnId, inputColumnWithUpdates.Name);
        }
        private static IUnionSideOnlyUnionMapping CreateFromHostSideOnly(IUnionStep step, ColumnId unionColumnId, IHostSideOnlyUnionMapping unionMapping)
        {
            var inputColumn = step.InputSchema[unionMapping.InColumnId];
            var inputColumnWithUpdates = inputColumn.CloneAndUpdate(unionMapping.ColumnUpdateOptions);
            return CreateFromName(step, unionColumnId, inputColumnWithUpdates.Name);
        }
        private static IUnionSideOnlyUnionMapping CreateFromUnionSideOnly(IUnionStep step, ColumnId unionColumnId, IUnionSideOnlyUnionMapping unionMapping)
        {
            // The stored name is reused as is; only the union column and its data type are
            // refreshed.
            return CreateFromName(step, unionColumnId, unionMapping.Name);
        }

        private static IUnionSideOnlyUnionMapping CreateFromName(IUnionStep step, ColumnId unionColumnId, IDatabaseObjectName name)
        {
            // The data type is always read from the union pipeline schema for unionColumnId, even
            // when the old mapping recorded one.
            var unionColumn = step.UnionSettings.UnionPipeline.Schema[unionColumnId];
            return new UnionSideOnlyUnionMapping(step.Id, unionColumnId, name, unionColumn.DataType);
        }
    }
}
