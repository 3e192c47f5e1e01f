/*
 * Builds the view model for an output column whose pipeline loader also manages overrides. A
 * builder is tied to one pipeline and to the column-change collaborators. Each Build call checks
 * that the pipeline's loader is an IOverridesManager. It then hands that manager, the step's
 * ColumnNotes and the shared collaborators to a new InitialOutColumnViewModel.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Models.OutColumn
{
    internal class InitialOutColumnViewModelBuilder : IInitialOutColumnViewModelBuilder
    {
        public InitialOutColumnViewModelBuilder(
            IPipeline pipeline,
            IStepSnapshotter stepSnapshotter,
            IChangeColumnStepCascader changeColumnStepCascader,
            IChangeColumnNameUpdater changeColumnNameUpdater,
            ChangeColumnDisplayAndDatabaseNameUpdater changeColumnDisplayAndDatabaseNameUpdater)
        {
            _pipeline = pipeline;
            _stepSnapshotter = stepSnapshotter;
            _changeColumnStepCascader = changeColumnStepCascader;
            _changeColumnNameUpdater = changeColumnNameUpdater;
            _changeColumnDisplayAndDatabaseNameUpdater = changeColumnDisplayAndDatabaseNameUpdater;
        }

        public IOutColumnViewModel Build(IStep step, IColumn column)
        {
            // The check runs on every Build rather than in the constructor. A pipeline whose
            // Loader is null or is not an IOverridesManager therefore fails only when a column is
            // built, with a plain Exception.
            var overridesManager = _pipeline.Loader as IOverridesManager 
                                   ?? throw new Exception("Cannot create column. Expected column to be in the initial loader");
            
            return new InitialOutColumnViewModel(
                step,
                _pipeline,
                step.ColumnNotes,
                overridesManager,
                column,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater,
                _stepSnapshotter);
        }

        private readonly IPipeline _pipeline;
        private readonly IStepSnapshotter _stepSnapshotter;
        private readonly IChangeColumnStepCascader _changeColumnStepCascader;
        private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;
        /// <summary>
        /// Held as the concrete updater class, unlike the other collaborators, which are
        /// interfaces.
        /// </summary>
        private readonly ChangeColumnDisplayAndDatabaseNameUpdater _changeColumnDisplayAndDatabaseNameUpdater;
    }
}
