/*
 * Sets one property on several output columns of a pipeline step at once, using the base
 * set-property command and a composite view model. Each read of Target builds a new composite from
 * ColumnIds. It holds one out-column view model per id for StepId and one analytics view model per
 * id for the pipeline and its parameters, both in ColumnIds order. Execute and Revert call their
 * base versions inside the validation runner.
 */
using System;
using System.Linq;

using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.UI.Models.Step;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands 
{
    public class MultiColumnSetPropertyCommand : SetPropertyCommand<CompositeOutColumnViewModel>
    {
        private readonly IPipeline pipeline;
        private readonly IValidationRunner validationRunner;
        private readonly IOutColumnViewModelFactory outColumnViewModelFactory;
        private readonly IColumnAnalyticsViewModelFactory columnAnalyticsViewModelFactory;
        private readonly IPipelineParametersProvider parameterProvider;

        public MultiColumnSetPropertyCommand(
            IPipeline pipeline,
            IPelvazoPropertyBinder propertyBinder,
            IValidationRunner validationRunner,
            IOutColumnViewModelFactory outColumnViewModelFactory,
            IColumnAnalyticsViewModelFactory columnAnalyticsViewModelFactory,
            IPipelineParametersProvider parameterProvider
        ) : base(propertyBinder)
        {
            this.pipeline = pipeline;
            this.validationRunner = validationRunner;
            this.outColumnViewModelFactory = outColumnViewModelFactory;
            this.columnAnalyticsViewModelFactory = columnAnalyticsViewModelFactory;
            this.parameterProvider = parameterProvider;
        }

        public Guid StepId { get; set; }

        public string[] ColumnIds { get; set; }

        /// <summary>
        /// ColumnIds is parsed into ColumnId values twice, once for each list. A null ColumnIds
        /// throws from Select, and an empty array gives two empty lists. Because Target is
        /// expression-bodied, every read creates fresh view models.
        /// </summary>
        protected override CompositeOutColumnViewModel Target => new CompositeOutColumnViewModel(ColumnIds.Select(id => new ColumnId(id)).Select(CreateOutColumnModel).ToList(), ColumnIds.Select(id => new ColumnId(id)).Select(CreateAnalyticsColumnModel).ToList());

        public override void Execute()
        {
            // Running base.Execute inside the runner applies validation to the property change.
            // Revert does the same for the undo.
            validationRunner.RunAndValidate(() => base.Execute());
        }

        public override void Revert()
        {
            validationRunner.RunAndValidate(() => base.Revert());
        }

        private IOutColumnViewModel CreateOutColumnModel(ColumnId id) => outColumnViewModelFactory.CreateOutColumnModel(StepId, id);

        private ColumnAnalyticsViewModel CreateAnalyticsColumnModel(ColumnId id) => columnAnalyticsViewModelFactory.CreateColumnAnalyticsViewModel(pipeline, id, parameterProvider);
    }
}
