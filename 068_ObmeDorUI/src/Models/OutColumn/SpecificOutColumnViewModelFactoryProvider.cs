/*
 * Produces per-column factories from collaborators that are shared across a pipeline. The provider
 * is built once with the pipeline, the snapshotter, the REST schema provider and the three
 * column-change services. Each Create call pairs them with one step and one column in a new
 * SpecificOutColumnViewModelFactory. As a result, the step and column need not be passed to every
 * factory method.
 */
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn
{
    internal class SpecificOutColumnViewModelFactoryProvider : ISpecificOutColumnViewModelFactoryProvider
    {
        /// <summary>
        /// Takes the concrete cascader and updater classes and passes them on where the factory
        /// expects the matching interfaces.
        /// </summary>
        public SpecificOutColumnViewModelFactoryProvider(
            Core.DomainModel.Pipelines.IPipeline pipeline,
            IStepSnapshotter stepSnapshotter,
            ChangeColumnDisplayAndDatabaseNameUpdater changeColumnDisplayAndDatabaseNameUpdater,
            ChangeColumnStepCascader changeColumnStepCascader,
            ChangeColumnNameUpdater changeColumnNameUpdater,
            IRestSchemaProvider restSchemaProvider)
        {
            _pipeline = pipeline;
            _stepSnapshotter = stepSnapshotter;
            _changeColumnDisplayAndDatabaseNameUpdater = changeColumnDisplayAndDatabaseNameUpdater;
            _changeColumnStepCascader = changeColumnStepCascader;
            _changeColumnNameUpdater = changeColumnNameUpdater;
            _restSchemaProvider = restSchemaProvider;
        }

        /// <summary>
        /// Creates a factory for the out column view models of a step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="column">The column.</param>
        /// <returns>A new factory.</returns>
        public ISpecificOutColumnViewModelFactory Create(IStep step, IColumn column) => 
            new SpecificOutColumnViewModelFactory(
                _restSchemaProvider,
                _changeColumnStepCascader,
                _changeColumnNameUpdater,
                _changeColumnDisplayAndDatabaseNameUpdater, 
                _stepSnapshotter,
                _pipeline,
                step,
                column);

        /// <summary>
        /// Written with the Core.DomainModel.Pipelines prefix because this file has no using
        /// directive for that namespace.
        /// </summary>
        private readonly Core.DomainModel.Pipelines.IPipeline _pipeline;
        private readonly IStepSnapshotter _stepSnapshotter;
        private readonly ChangeColumnDisplayAndDatabaseNameUpdater _changeColumnDisplayAndDatabaseNameUpdater;
        private readonly ChangeColumnStepCascader _changeColumnStepCascader;
        private readonly ChangeColumnNameUpdater _changeColumnNameUpdater;
        /// <summary>
        /// Forwarded to each factory, where only REST output columns use it.
        /// </summary>
        private readonly IRestSchemaProvider _restSchemaProvider;
    }
}
