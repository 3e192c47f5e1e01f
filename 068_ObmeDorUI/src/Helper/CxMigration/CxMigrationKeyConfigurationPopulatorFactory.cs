/*
 * Builds a key configuration populator for one pipeline, creating fresh metadata providers from
 * the dimension, measure group and Dsv table information. The primary key selector and the column
 * names provider share the same attribute and Dsv providers. Because of this, the chosen key
 * column and the display names come from one view of the metadata.
 */
namespace ObmeDor.UI.Helper.CxMigration
{
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.MigrationAssistant.CubeModel;
    using ObmeDor.MigrationAssistant.CubeSettings;

    public class CxMigrationKeyConfigurationPopulatorFactory
    {
        public ICxMigrationKeyConfigurationPopulator CreateKeyConfigurationPopulator(IPipeline pipeline, CubeSettingsTableInformation tableInformation, CubeModelDimensionInformation dimInfo, CubeModelMeasureGroupInformation mgInfo, CubeModelDsvTableInformation dsvInfo)
        {
            var dsvColumnInfoProvider      = new DsvColumnInformationProvider(dsvInfo);
            var attributeInfoProvider      = new AttributeInformationProvider(dimInfo, dsvColumnInfoProvider);
            var measureInfoProvider        = new MeasureInformationProvider(mgInfo);
            var columnReferenceProvider    = new CxMigrationLocalColumnReferenceProvider(new CxMigrationColumnNamesProvider(attributeInfoProvider, measureInfoProvider, dsvColumnInfoProvider));
            // Shares the pipeline and the column reference provider with the populator, so the
            // references it creates carry the same display names.
            var columnAnalyticsPopulator   = new CxMigrationColumnAnalyticsPopulator(pipeline, columnReferenceProvider, dsvColumnInfoProvider);

            return new CxMigrationKeyConfigurationPopulator(pipeline, attributeInfoProvider, tableInformation, new CxMigrationDimensionPrimaryKeyColumnSelector(attributeInfoProvider, dsvColumnInfoProvider), columnReferenceProvider, columnAnalyticsPopulator);
        }
    }
}
