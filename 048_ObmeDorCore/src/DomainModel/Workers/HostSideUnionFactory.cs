/*
 * Turns any existing union mapping into a host-side-only mapping for a given host input column.
 * Match picks one of three builders. Both-side and host-side-only mappings carry their column
 * update options over, and the union column reference and data type are dropped. A union-side-only
 * mapping has its stored name converted into name update options. The class is registered as a
 * single instance under IHostSideUnionFactory.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    [SingleInstance(As = new[] {typeof(IHostSideUnionFactory)})]
    internal class HostSideUnionFactory : IHostSideUnionFactory
    {
        public IHostSideOnlyUnionMapping CreateFromExisting(IUnionMapping existingMapping, ColumnId inColumnId)
        {
            return existingMapping.Match(
                bothSideUnionMapping => CreateFromBothSide(bothSideUnionMapping, inColumnId),
                hostSideOnlyUnionMapping => CreateFromHostSideOnly(hostSideOnlyUnionMapping, inColumnId),
                unionSideOnlyUnionMapping => CreateFromUnionSideOnly(unionSideOnlyUnionMapping, inColumnId)
            );
        }

        private static IHostSideOnlyUnionMapping CreateFromHostSideOnly(IHostSideOnlyUnionMapping unionMapping, ColumnId inColumnId)
        {
            // Only the new input column id and the existing update options are kept.
            return new HostSideOnlyUnionMapping(inColumnId, unionMapping.ColumnUpdateOptions);
        }

        private static IHostSideOnlyUnionMapping CreateFromBothSide(IBothSideUnionMapping unionMapping, ColumnId inColumnId)
        {
            // Any union column id and data type from the both-side mapping are dropped.
            return new HostSideOnlyUnionMapping(inColumnId, unionMapping.ColumnUpdateOptions);
        }

        private static IHostSideOnlyUnionMapping CreateFromUnionSideOnly(IUnionSideOnlyUnionMapping unionMapping, ColumnId inColumnId)
        {
            // The display name is taken from the union-side name. When ShouldUseDisplayForDatabase
            // is set, the database name follows the display; otherwise the stored database name is
            // used.
            var columnUpdateOptions = new ColumnUpdateOptions
            {
                NameUpdateOptions =
                {
                    Display = unionMapping.Name.Display,
                    DatabaseOptions = unionMapping.Name.ShouldUseDisplayForDatabase ? DatabaseNameUpdateOptions.CreateForUseDisplay() : DatabaseNameUpdateOptions.CreateForDatabase(unionMapping.Name.Database)
                }
            };

            return new HostSideOnlyUnionMapping(inColumnId, columnUpdateOptions);
        }
    }
}
