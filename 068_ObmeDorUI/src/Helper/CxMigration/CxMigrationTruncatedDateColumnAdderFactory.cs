/*
 * Creates truncated date column adders from one updater that the factory holds and shares across
 * every adder it makes. Each call builds new Dsv, attribute and measure providers from the given
 * table, dimension and measure group information. On top of these it layers column names,
 * references, analytics and calculation configuration, and hands them with a new cascader to the
 * adder.
 */
namespace ObmeDor.UI.Helper.CxMigration
{
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
    using ObmeDor.Core.DomainModel.Pipelines.Updaters;
    using ObmeDor.MigrationAssistant.CubeModel;

    /// <summary>
    /// Factory for CxMigrationDateValueColumnAdder
    /// </summary>
    public class CxMigrationTruncatedDateColumnAdderFactory
    {
        /// <summary>
        /// Held for the factory's lifetime and passed unchanged to every adder it creates.
        /// </summary>
        private readonly IAddTruncatedDateColumnUpdater _addTruncatedDateColumnUpdater;
        /// <summary>
        /// Constructor for factory for CxMigration_DateValueColumnAdder
        /// </summary>
        public CxMigrationTruncatedDateColumnAdderFactory(IAddTruncatedDateColumnUpdater addTruncatedDateColumnUpdater)
        {
            _addTruncatedDateColumnUpdater = addTruncatedDateColumnUpdater;
        }
        /// <summary>
        /// Creates an instance of CxMigrationDateValueColumnAdder
        /// </summary>
        /// <param name="pipeline">The pipeline that is in the process of conversion from CX to Pipeline format</param>
        /// <param name="targetStep">The pipeline step to add the datetrunk function calculations to</param>
        public ICxMigrationTruncatedDateColumnAdder CreateDateColumnAdder(IPipeline pipeline, IStep targetStep, CubeModelDsvTableInformation dsvTableInfo, CubeModelDimensionInformation dimInfo, CubeModelMeasureGroupInformation mgInfo)
        {
            // The adder itself does nothing when dsvTableInfo is null, although these providers
            // are still constructed from it.
            var dsvColumnInfoProvider = new DsvColumnInformationProvider(dsvTableInfo);
            var attributeInfoProvider = new AttributeInformationProvider(dimInfo, dsvColumnInfoProvider);
            var measureInfoProvider = new MeasureInformationProvider(mgInfo);
            var columnNamesProvider        = new CxMigrationColumnNamesProvider(attributeInfoProvider, measureInfoProvider, dsvColumnInfoProvider);
            var columnReferenceProvider    = new CxMigrationLocalColumnReferenceProvider(columnNamesProvider);
            var changeColumnStepCascader   = new ChangeColumnStepCascader();
            var columnAnalyticsPopulator   = new CxMigrationColumnAnalyticsPopulator(pipeline, columnReferenceProvider, dsvColumnInfoProvider);
            // Uses the same names provider as the reference provider, so a calculated column is
            // referenced and configured under consistent display names.
            var calculationColumnConfigurationWorker = new CxMigrationCalculationConfigurationWorker(columnAnalyticsPopulator, attributeInfoProvider, measureInfoProvider, columnNamesProvider);

            return new CxMigrationTruncatedDateColumnAdder(pipeline, targetStep, dsvTableInfo, _addTruncatedDateColumnUpdater, columnReferenceProvider, calculationColumnConfigurationWorker, changeColumnStepCascader);
        }
    }
}
