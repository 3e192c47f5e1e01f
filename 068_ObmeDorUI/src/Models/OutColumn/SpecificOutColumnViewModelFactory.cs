/*
 * Creates the view model that matches a column's settings kind, for one column of one step. The
 * collaborators, the pipeline, the step and the column are all fixed when the factory is made.
 * Each Create method therefore only adds the settings object for its kind and returns a fresh view
 * model. Nothing is cached, so calling the same method twice yields two separate instances. Three
 * methods take no settings at all, and the REST column is the only product that also receives the
 * schema provider.
 */
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.OutColumn
{
    internal class SpecificOutColumnViewModelFactory : ISpecificOutColumnViewModelFactory
    {
        /// <summary>
        /// Binds the factory to a single step and column, and every view model it creates refers to
        /// these same two objects. Building models for another column needs another factory, which
        /// SpecificOutColumnViewModelFactoryProvider.Create supplies.
        /// </summary>
        public SpecificOutColumnViewModelFactory(
            IRestSchemaProvider restSchemaProvider,
            IChangeColumnStepCascader changeColumnStepCascader,
            IChangeColumnNameUpdater nameUpdater,
            IChangeColumnDisplayAndDatabaseNameUpdater displayAndDatabaseNameUpdater,
            IStepSnapshotter stepSnapshotter,
            IPipeline pipeline,
            IStep step,
            IColumn column)
        {
            _restSchemaProvider = restSchemaProvider;
            _changeColumnStepCascader = changeColumnStepCascader;
            _changeColumnNameUpdater = nameUpdater;
            _changeColumnDisplayAndDatabaseNameUpdater = displayAndDatabaseNameUpdater;
            _stepSnapshotter = stepSnapshotter;
            _pipeline = pipeline;
            _step = step;
            _column = column;
        }

        /// <summary>
        /// Takes no settings: the passthrough view model is built from the bound column and the
        /// shared collaborators alone.
        /// </summary>
        public IOutColumnViewModel CreatePassthroughColumn() 
        {
            return new PassthroughColumnViewModel(
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Wraps ColumnMappingTransformSettings in a MappingOutColumnViewModel, passing the
        /// settings object ahead of the column and the collaborators.
        /// </summary>
        public IOutColumnViewModel CreateColumnMappingTransform(ColumnMappingTransformSettings settings) 
        {
            return new MappingOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Both-side union mappings go to BothSideUnionOutColumnViewModel, which writes name,
        /// options and type straight onto the mapping.
        /// </summary>
        public IOutColumnViewModel CreateBothSideUnionMapping(IBothSideUnionMapping settings) 
        {
            return new BothSideUnionOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Host-side-only union mappings get their own view model type, separate from the both-side
        /// and union-side-only ones.
        /// </summary>
        public IOutColumnViewModel CreateHostSideOnlyUnionMapping(IHostSideOnlyUnionMapping settings) 
        {
            return new HostSideOnlyUnionOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Union-side-only mappings go to UnionSideOnlyUnionOutColumnViewModel, which stores a data
        /// type in UnionColumnDataType and renames through the mapping's Name.
        /// </summary>
        public IOutColumnViewModel CreateUnionSideOnlyUnionMapping(IUnionSideOnlyUnionMapping settings) 
        {
            return new UnionSideOnlyUnionOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Row-count aggregation settings become a RowCountAggregateOutColumnViewModel, whose name
        /// edits replace the settings' Name object.
        /// </summary>
        public IOutColumnViewModel CreateRowCountAggregationColumn(RowCountAggregationColumnSettings settings) 
        {
            return new RowCountAggregateOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Primary-key aggregation settings become a PrimaryKeyAggregateOutColumnViewModel. It
        /// edits names the same way as the row-count variant but reports a different Kind.
        /// </summary>
        public IOutColumnViewModel CreatePrimaryKeyAggregationColumn(PrimaryKeyAggregationColumnSettings settings) 
        {
            return new PrimaryKeyAggregateOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// General AggregationColumnSettings map to AggregateOutColumnViewModel, which is separate
        /// from the row-count and primary-key aggregation methods above.
        /// </summary>
        public IOutColumnViewModel CreateAggregationColumn(AggregationColumnSettings settings) 
        {
            return new AggregateOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Takes the hydrated lookup settings interface and passes it unchanged to
        /// LookupOutColumnViewModel.
        /// </summary>
        public IOutColumnViewModel CreateLookup(IHydratedLookupSettings settings) 
        {
            return new LookupOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Calculation columns follow the same pattern, with IHydratedCalculationSettings and
        /// CalculatedOutColumnViewModel.
        /// </summary>
        public IOutColumnViewModel CreateCalculation(IHydratedCalculationSettings settings) 
        {
            return new CalculatedOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// SQL statement columns take IHydratedSqlStatementSettings and become an
        /// SqlOutColumnViewModel.
        /// </summary>
        public IOutColumnViewModel CreateSqlStatement(IHydratedSqlStatementSettings settings) 
        {
            return new SqlOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Unpivot measure columns use UnpivotMeasureColumnSettings and
        /// UnpivotMeasureOutColumnViewModel.
        /// </summary>
        public IOutColumnViewModel CreateUnpivotMeasureColumn(UnpivotMeasureColumnSettings settings)
        {
            return new UnpivotMeasureOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }

        /// <summary>
        /// Unlike CreatePassthroughColumn, unpivot pass-through columns carry a settings object,
        /// and they map to UnpivotPassThroughOutColumnViewModel.
        /// </summary>
        public IOutColumnViewModel CreateUnpivotPassThroughColumn(UnpivotPassThroughColumnSettings settings)
        {
            return new UnpivotPassThroughOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// UnpivotPivotColumnSettings become a PivotOutColumnViewModel, whose type name lacks the
        /// Unpivot prefix that the settings type has.
        /// </summary>
        public IOutColumnViewModel CreateUnpivotPivotColumn(UnpivotPivotColumnSettings settings) 
        {
            return new PivotOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// HistoryColumnSettings go to HistoryTrackingOutColumnViewModel, which exposes the
        /// settings' ColumnTrackingType and reports Kind HistoryTracking.
        /// </summary>
        public IOutColumnViewModel CreateHistoryColumn(HistoryColumnSettings settings) 
        {
            return new HistoryTrackingOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Compensating history columns use HistoryCompensatingColumnSettings and a view model of
        /// their own.
        /// </summary>
        public IOutColumnViewModel CreateHistoryCompensatingColumn(HistoryCompensatingColumnSettings settings) 
        {
            return new HistoryCompensatingOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Snapshot-date history columns take the IHistorySnapshotDateColumnSettings interface
        /// rather than a concrete settings class.
        /// </summary>
        public IOutColumnViewModel CreateHistorySnapshotDateColumn(IHistorySnapshotDateColumnSettings settings) 
        {
            return new HistorySnapshotDateOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// ICreatingOutputHistoryColumnSettings map to HistoryRevisionOutColumnViewModel, so the
        /// method name and the view model name differ for this kind.
        /// </summary>
        public IOutColumnViewModel CreateCreatingOutputHistoryColumn(ICreatingOutputHistoryColumnSettings settings) 
        {
            return new HistoryRevisionOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Revision-date columns take HistoryRevisionDateColumnSettings and map to
        /// HistoryRevisionDateOutColumnViewModel, which is separate from the revision column above.
        /// </summary>
        public IOutColumnViewModel CreateRevisionDateColumn(HistoryRevisionDateColumnSettings settings) 
        {
            return new HistoryRevisionDateOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Mapped common-output columns hand their MappedCommonOutputColumnSetting to the view
        /// model as its first argument.
        /// </summary>
        public IOutColumnViewModel CreateCommonOutputMappedColumn(MappedCommonOutputColumnSetting settings) 
        {
            return new CommonOutputMappedOutColumnViewModel(
                settings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        public IOutColumnViewModel CreateCommonOutputUnmappedColumn(UnmappedCommonOutputColumnSetting settings) 
        {
            return new CommonOutputUnmappedColumnViewModel(
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }

        /// <summary>
        /// Like plain passthrough columns, common-output pass-through columns take no settings
        /// object.
        /// </summary>
        public IOutColumnViewModel CreateCommonOutputPassThroughColumn()
        {
            return new CommonOutputPassThroughColumnViewModel(
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// ClassificationSettings are passed to ClassificationOutColumnViewModel ahead of the
        /// shared arguments.
        /// </summary>
        public IOutColumnViewModel CreateClassificationOutputColumn(ClassificationSettings classificationSettings) 
        {
            return new ClassificationOutColumnViewModel(
                classificationSettings,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }

        /// <summary>
        /// Only REST columns receive _restSchemaProvider, placed between the settings and the
        /// column; no other product of this factory is given it.
        /// </summary>
        public IOutColumnViewModel CreateRestOutputColumn(RestSettings settings)
        {
            return new RestOutputColumnViewModel(
                settings,
                _restSchemaProvider,
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }

        /// <summary>
        /// Forecasting prediction timestamp columns take no settings; the view model gets only the
        /// bound column and the collaborators.
        /// </summary>
        public IOutColumnViewModel CreateForecastingPredictionTimestampOutputColumn()
        {
            return new ForecastingPredictionTimestampColumnViewModel(
                _column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter,
                _step,
                _pipeline);
        }
        
        /// <summary>
        /// Used by CreateRestOutputColumn alone.
        /// </summary>
        private readonly IRestSchemaProvider _restSchemaProvider;
        /// <summary>
        /// These four collaborators are handed unchanged to every view model this factory makes.
        /// </summary>
        private readonly IChangeColumnStepCascader _changeColumnStepCascader;
        private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;
        private readonly IChangeColumnDisplayAndDatabaseNameUpdater _changeColumnDisplayAndDatabaseNameUpdater;
        private readonly IStepSnapshotter _stepSnapshotter;
        /// <summary>
        /// The pipeline, step and column are fixed per factory and shared by every view model it
        /// returns.
        /// </summary>
        private readonly IPipeline _pipeline;
        private readonly IStep _step;
        private readonly IColumn _column;
    }
}
