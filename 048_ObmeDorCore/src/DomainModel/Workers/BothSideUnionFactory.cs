/*
 * Turns any existing union mapping into a both-side mapping, which pairs a host input column with
 * a union-pipeline column. Match sends each variant of the old mapping to its own builder.
 * Both-side and host-side-only mappings keep their column update options and take the data type
 * from the union pipeline's schema. A union-side-only mapping has its update options rebuilt from
 * its stored name and keeps its recorded union column data type. The class is registered as a
 * single instance under IBothSideUnionFactory.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    [SingleInstance(As = new[] {typeof(IBothSideUnionFactory)})]
    internal class BothSideUnionFactory : IBothSideUnionFactory
    {
        public IBothSideUnionMapping CreateFromExisting(IUnionStep unionStep, IUnionMapping existingMapping, ColumnId inColumnId, ColumnId unionColumnId)
        {
            return existingMapping.Match(
                bothSideUnionMapping => CreateFromBothSide(unionStep.UnionSettings, bothSideUnionMapping, inColumnId, unionColumnId),
                hostSideOnlyUnionMapping => CreateFromHostSideOnly(unionStep.UnionSettings, hostSideOnlyUnionMapping, inColumnId, unionColumnId),
                unionSideOnlyUnionMapping => CreateFromUnionSideOnly(unionSideOnlyUnionMapping, inColumnId, unionColumnId)
                );
        }

        private static IBothSideUnionMapping CreateFromBothSide(IHydratedUnionSettings settings, IBothSideUnionMapping unionMapping, ColumnId inColumnId, ColumnId unionColumnId)
        {
            // The data type is read from the union pipeline schema for unionColumnId, so it
            // matches the newly paired union column rather than whatever the old mapping pointed
            // at.
            var unionColumn = settings.UnionPipeline.Schema[unionColumnId];
            return new BothSideUnionMapping(inColumnId, unionColumnId, unionMapping.ColumnUpdateOptions, unionColumn.DataType);
        }
        private static IBothSideUnionMapping CreateFromHostSideOnly(IHydratedUnionSettings settings, IHostSideOnlyUnionMapping unionMapping, ColumnId inColumnId, ColumnId unionColumnId)
        {
            // A host-side-only mapping records no union column, so the data type can only come
            // from the union pipeline schema.
            var unionColumn = settings.UnionPipeline.Schema[unionColumnId];
            return new BothSideUnionMapping(inColumnId, unionColumnId, unionMapping.ColumnUpdateOptions, unionColumn.DataType);
        }
        private static IBothSideUnionMapping CreateFromUnionSideOnly(IUnionSideOnlyUnionMapping unionMapping, ColumnId inColumnId, ColumnId unionColumnId)
        {
            // A union-side-only mapping has no update options of its own. Its name's display text
            // becomes the display update, and the database name either follows the display or is
            // set to the stored database name, depending on ShouldUseDisplayForDatabase.
            var columnUpdateOptions = new ColumnUpdateOptions
            {
                NameUpdateOptions =
                {
                    Display = unionMapping.Name.Display,
                    DatabaseOptions = unionMapping.Name.ShouldUseDisplayForDatabase ? DatabaseNameUpdateOptions.CreateForUseDisplay() : DatabaseNameUpdateOptions.CreateForDatabase(unionMapping.Name.Database)
                }
            };

            // Unlike the other two cases, the data type comes from the old mapping rather than
            // from the union pipeline schema.
            return new BothSideUnionMapping(inColumnId, unionColumnId, columnUpdateOptions, unionMapping.UnionColumnDataType);
        }
    }
}
