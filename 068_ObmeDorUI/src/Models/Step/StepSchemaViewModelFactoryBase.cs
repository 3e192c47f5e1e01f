/*
 * Builds a schema view model for one step by matching its output columns with its input columns by
 * id into rows that have In and Out sides. Subclasses supply the input schema. They may also
 * override the per-output row creation and the full row list to add further sides.
 */
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Models.Step
{
    public abstract class StepSchemaViewModelFactoryBase<T> where T : IStep
    {
        private readonly IOutColumnViewModelFactory _outColumnViewModelFactory;
        /// <summary>
        /// Step.GetSchema is deferred until output columns are first needed, and is computed at
        /// most once per factory.
        /// </summary>
        private readonly System.Lazy<IPipelineTableSchema> _outSchema;

        protected readonly IColumnViewModelFactory ColumnViewModelFactory;
        protected readonly IPipeline Pipeline;
        protected readonly T Step;

        protected StepSchemaViewModelFactoryBase(IOutColumnViewModelFactory outColumnViewModelFactory, IColumnViewModelFactory columnViewModelFactory, T step, IPipeline pipeline)
        {
            _outColumnViewModelFactory = outColumnViewModelFactory;
            ColumnViewModelFactory = columnViewModelFactory;
            Step = step;
            _outSchema = new System.Lazy<IPipelineTableSchema>(() => step.GetSchema());
            Pipeline = pipeline;
        }

        protected abstract IPipelineTableSchema InSchema { get; }

        private IPipelineTableSchema OutSchema => _outSchema.Value;

        /// <summary>
        /// Output rows are created first through the per-column hook, keyed by id. Each input
        /// column then fills In on the row with the same id, or gets an In-only row. For example,
        /// outputs {a,b} and inputs {b,c} give rows a(Out), b(In and Out) and c(In). Two output
        /// columns with one id make Dictionary.Add throw.
        /// </summary>
        protected virtual IReadOnlyList<SchemaColumnModel> CreateSchemaColumnModel()
        {
            var inModels = GetInColumns();
            var outModels = GetOutColumns();

            var schemaColumnModels = new Dictionary<string, SchemaColumnModel>();

            foreach (var oc in outModels)
            {
                var schemaColumnModel = CreateSchemaColumnModel(oc);
                schemaColumnModels.Add(oc.Id, schemaColumnModel);
            }

            foreach (var ic in inModels)
            {
                if (schemaColumnModels.ContainsKey(ic.Id))
                {
                    schemaColumnModels[ic.Id].In = ic;
                }
                else
                {
                    schemaColumnModels.Add(ic.Id, new SchemaColumnModel { In = ic });
                }
            }

            return schemaColumnModels.Values.ToList();
        }

        /// <summary>
        /// Hook for subclasses that return a row subtype with extra sides.
        /// </summary>
        protected virtual SchemaColumnModel CreateSchemaColumnModel(IOutColumnViewModel outColumnViewModel)
        {
            return new SchemaColumnModel { Out = outColumnViewModel };
        }

        public SchemaModel CreateSchema()
        {
            return new SchemaModel(CreateSchemaColumnModel());
        }

        private IEnumerable<IOutColumnViewModel> GetOutColumns()
        {
            return OutSchema.Columns.Select(c => _outColumnViewModelFactory.CreateOutColumnModel(Step, c));
        }

        private IEnumerable<IColumnViewModel> GetInColumns()
        {
            return InSchema.Columns.Select(c => ColumnViewModelFactory.Build(c, Pipeline));
        }
    }
}
