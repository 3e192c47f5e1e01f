/*
 * Builds the ConfigureModelJob for a new model from jobs passed to its constructor and chooses two
 * parts from the wizard state. With a solution in the wizard, model initialisation is an
 * import-solution job for the given module names, and the read-only job is passed when the
 * lite-solutions feature is licensed. Without a solution, initialisation is SaveDataSourceJob and
 * null is passed for the read-only job. The date pipeline and default role jobs are passed in
 * every case.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class InitializeEmptyModelJobFactory : IInitializeEmptyModelJobFactory
    {
        private readonly ModelWizardResource _modelWizardResource;
        private readonly IDatePipelineResourceInitializationJob _datePipelineResourceInitializationJob;
        /// <summary>
        /// Lazy, so the import factory is created only the first time a solution is present and an
        /// import job is requested.
        /// </summary>
        private readonly Lazy<IImportSolutionJobFactory> _importSolutionJobFactory;
        private readonly CreateDefaultRolesJob _createDefaultRolesJob;
        private readonly SaveDataSourceJob _saveDataSourceJob;
        private readonly ApplyReadOnlyToDeployedSolutionJob _applyReadOnlyToDeployedSolutionJob;
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;

        public InitializeEmptyModelJobFactory(ModelWizardResource modelWizardResource,
            IDatePipelineResourceInitializationJob datePipelineResourceInitializationJob,
            Lazy<IImportSolutionJobFactory> importSolutionJobFactory,
            CreateDefaultRolesJob createDefaultRolesJob,
            SaveDataSourceJob saveDataSourceJob,
            ApplyReadOnlyToDeployedSolutionJob applyReadOnlyToDeployedSolutionJob,
            ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            _modelWizardResource = modelWizardResource;
            _datePipelineResourceInitializationJob = datePipelineResourceInitializationJob;
            _importSolutionJobFactory = importSolutionJobFactory;
            _createDefaultRolesJob = createDefaultRolesJob;
            _saveDataSourceJob = saveDataSourceJob;
            _applyReadOnlyToDeployedSolutionJob = applyReadOnlyToDeployedSolutionJob;
            _licensedFeaturesProvider = licensedFeaturesProvider;
        }

        public IConfigureModelJob CreateJob(IReadOnlyList<string> moduleNames)
        {
            return new ConfigureModelJob(
                _datePipelineResourceInitializationJob,
                GetInitializeNewlyCreatedModelJob(moduleNames),
                _createDefaultRolesJob,
                ShouldApplyReadOnly() ? _applyReadOnlyToDeployedSolutionJob : null);
        }

        private IInitializeNewlyCreatedModelJob GetInitializeNewlyCreatedModelJob(IReadOnlyList<string> moduleNames)
        {
            // Select runs its lambda only when Solution holds a value, ignoring that value; Or
            // supplies SaveDataSourceJob when it is empty. The cast gives both branches the
            // IInitializeNewlyCreatedModelJob type.
            return _modelWizardResource.Solution.Select(_ =>
                (IInitializeNewlyCreatedModelJob)_importSolutionJobFactory.Value.CreateImportSolutionJob(moduleNames))
                .Or(_saveDataSourceJob);
        }

        private bool ShouldApplyReadOnly()
        {
            // IsLiteSolution is read inside the lambda, so the licence check runs only when a
            // solution is present; with no solution the result is false.
            return _modelWizardResource.Solution
                .Select(_ => IsLiteSolution)
                .Or(false);
        }

        private bool IsLiteSolution => _licensedFeaturesProvider.IsLicensed("Feature.LiteSolutions");
    }
}
