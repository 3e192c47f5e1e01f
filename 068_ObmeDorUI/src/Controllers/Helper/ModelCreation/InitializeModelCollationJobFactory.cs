/*
 * Picks which collation job to run from the wizard resource. With a solution present, the solution
 * job factory builds a fresh job from stored solution data; without one, the data-source job
 * injected in the constructor is returned. Because of the Lazy wrapper, the solution factory is
 * resolved only on the first Create that sees a solution.
 */
using System;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class InitializeModelCollationJobFactory : IInitializeModelCollationJobFactory
    {
        readonly IModelWizardResource _modelWizardResource;
        readonly InitializeModelCollationFromDataSourceJob _initializeModelCollationJob;
        readonly Lazy<IInitializeModelCollationFromSolutionJobFactory> _initializeModelCollationFromSolutionJobFactory;

        public InitializeModelCollationJobFactory(IModelWizardResource modelWizardResource,
                                                  InitializeModelCollationFromDataSourceJob initializeModelCollationJob,
                                                  Lazy<IInitializeModelCollationFromSolutionJobFactory> initializeModelCollationFromSolutionJobFactory)
        {
            _modelWizardResource = modelWizardResource;
            _initializeModelCollationJob = initializeModelCollationJob;
            _initializeModelCollationFromSolutionJobFactory = initializeModelCollationFromSolutionJobFactory;
        }

        public InitializeModelCollationJob Create()
        {
            return _modelWizardResource.Solution.Match(solution => _initializeModelCollationFromSolutionJobFactory.Value.Create(),
                                                       () => _initializeModelCollationJob);
        }
    }
}
