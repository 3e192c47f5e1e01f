/*
 * Persists the model resource from the model wizard, optionally inside a new solution folder.
 * Inside a thread web context scope it picks the parent and writes it back to the wizard and the
 * model. It then validates the model's name and the model, saves it, marks the parent as a tag
 * root and points the data source at the model. A name validation failure, for either the folder
 * or the model, is stored in JobError, which makes IsInError true; other exceptions propagate.
 */
using System.Threading;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;

using static ObmeDor.UI.ModellerSwitch;
using SerilogLogger = Serilog.ILogger;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class SaveModelJob : Job
    {
        private readonly ModelWizardResource _modelWizardResource;
        private readonly IResourceRepository _resourceRepository;
        private readonly IResourceNameValidator _resourceNameValidator;
        private readonly IThreadWebContext _context;

        public SaveModelJob(ModelWizardResource modelWizardResource,
            IResourceRepository resourceRepository,
            IResourceNameValidator resourceNameValidator,
            IThreadWebContext context)
        {
            _modelWizardResource = modelWizardResource;
            _resourceRepository = resourceRepository;
            _resourceNameValidator = resourceNameValidator;
            _context = context;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;

        protected override void PerformAction(SerilogLogger logger, CancellationToken cancellationToken)
        {
            try
            {
                using (_context.Context())
                {
                    // Suppose the ModelWizardSolutionFolder switch is on, a solution is present
                    // and a model named Sales is placed at location L: a new folder Sales under L
                    // becomes its parent. Otherwise the parent is L itself. The cast throws
                    // InvalidCastException if ModelLocation is not a Folder.
                    var modelParent = ShouldDeployToSolutionFolder(_modelWizardResource.Solution)
                        ? CreateSolutionFolder((Folder)_modelWizardResource.ModelLocation,
                            _modelWizardResource.ModelResource.Name.DefaultCultureValue)
                        : _modelWizardResource.ModelLocation;

                    _modelWizardResource.ModelLocation = modelParent;
                    _modelWizardResource.ModelResource.Parent = modelParent;

                    // The name is validated after Parent is reassigned, so it is checked against
                    // the folder the model will actually live in.
                    ValidateModelName(_modelWizardResource.ModelResource);

                    _modelWizardResource.ModelResource.Validate();

                    _resourceRepository.SaveOrCreate(_modelWizardResource.ModelResource);
                    MarkAsTagRoot(modelParent);

                    // The data source's Parent is assigned only here, after the model is saved;
                    // this job does not save the data source.
                    _modelWizardResource.DataSourceResource.Parent = _modelWizardResource.ModelResource;
                }
            }
            catch (ResourceNameValidationException e)
            {
                // Only ResourceNameValidationException is caught; its message is kept and the job
                // returns normally.
                JobError = e.Message;
            }
        }

        private static bool ShouldDeployToSolutionFolder(Maybe<SolutionResource> solution)
        {
            return ModelWizardSolutionFolder.Enabled && solution.Any();
        }

        private Folder CreateSolutionFolder(Folder parentFolder, string solutionFolderName)
        {
            // Properties = {IsReadOnly = false} is a nested object initializer: it sets IsReadOnly
            // on the object the Properties getter returns instead of assigning a new one.
            var solutionFolder = new Folder(solutionFolderName)
            {
                Parent = parentFolder,
                Properties = {IsReadOnly = false},
            };
            ValidateSolutionFolderName(solutionFolder, parentFolder);
            _resourceRepository.SystemCreate(solutionFolder);

            return solutionFolder;
        }

        private void ValidateSolutionFolderName(Folder solutionFolder, Folder parentFolder)
        {
            var validationStatus = _resourceNameValidator.Validate(solutionFolder, parentFolder,
                solutionFolder.Name.DefaultCultureValue);

            if (validationStatus != NameValidateStatus.Success)
            {
                throw new ResourceNameValidationException(validationStatus);
            }
        }

        protected override bool IsInError => JobError != null;

        private void MarkAsTagRoot(Resource modelParent)
        {
            // Returns early when the parent is already a tag root, so no extra save is made.
            if (modelParent.Properties.IsTagRoot) return;
            modelParent.Properties.IsTagRoot = true;
            _resourceRepository.SaveOrCreate(modelParent);
        }

        public string JobError { get; private set; }

        private void ValidateModelName(Resource resource)
        {
            var validationStatus =
                _resourceNameValidator.Validate(resource, resource.Parent, resource.Name.DefaultCultureValue);

            if (validationStatus != NameValidateStatus.Success)
            {
                throw new ResourceNameValidationException(validationStatus);
            }
        }
    }
}
