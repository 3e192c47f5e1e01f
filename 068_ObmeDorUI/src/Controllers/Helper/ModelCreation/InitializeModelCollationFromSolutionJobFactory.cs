/*
 * Captures the model and solution resources once and passes them to a new
 * InitializeModelCollationFromSolutionJob on every Create call. Each returned job is therefore a
 * separate instance, but all of them write to the same model.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper.Solution;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class InitializeModelCollationFromSolutionJobFactory : IInitializeModelCollationFromSolutionJobFactory
    {
        readonly IModel _model;
        readonly ISolutionModelResources _solutionModelResources;

        public InitializeModelCollationFromSolutionJobFactory(IModel model,
                                                              ISolutionModelResources solutionModelResources)
        {
            _model = model;
            _solutionModelResources = solutionModelResources;
        }

        public InitializeModelCollationJob Create()
        {
            return new InitializeModelCollationFromSolutionJob(_model, _solutionModelResources);
        }
    }
}
