/*
 * Picks the constraints for materialize-step jobs. History, rest and forecasting steps all receive
 * the one result constraint passed in, which other job kinds also share, and rest steps
 * additionally get a rest-table constraint with MaxAllowed of 1.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;
public partial class ProcessWarehouseJob
{
    private class MaterializeStepJobConstraintProvider
    {
        private readonly MaterializeResultJobConstraint _materializeResultConstraint;
        private readonly IProcessTableIdGenerator _tableIdGenerator;
        /// <summary>
        /// Keyed by the table id built from each step's rest settings, so steps whose settings give
        /// the same id share one constraint instance.
        /// </summary>
        private readonly IDictionary<RestResultTableId, MaterializeRestTableConstraint> _restConstraints;
        public MaterializeStepJobConstraintProvider(MaterializeResultJobConstraint materializeResultConstraint, IProcessTableIdGenerator tableIdGenerator)
        {
            _materializeResultConstraint = materializeResultConstraint;
            _tableIdGenerator = tableIdGenerator;
            _restConstraints = new Dictionary<RestResultTableId, MaterializeRestTableConstraint>();
        }
        public IReadOnlyList<IJobConstraint> GetConstraints(IMaterializeStepJob job) =>
            job.Match(
                history => new IJobConstraint[] { _materializeResultConstraint },
                rest => new IJobConstraint[] { GetRestConstraint(rest.Step), _materializeResultConstraint },
                forecasting => new IJobConstraint[] { _materializeResultConstraint }
            );
        private IJobConstraint GetRestConstraint(IRestStep restStep)
        {
            RestResultTableId id = _tableIdGenerator.CreateRestResultTableId(restStep.RestSettings);
            return _restConstraints.GetOrCreateNew(id, _ => new MaterializeRestTableConstraint());
        }
    }
    private class MaterializeRestTableConstraint : JobConstraint
    {
        /// <summary>
        /// One instance exists per rest result table id within a provider, and this limit of one
        /// applies to every step mapped to that table.
        /// </summary>
        protected override int MaxAllowed => 1;
    }
}
