/*
 * Background job that validates the model's sub-resource reporting calculations and deploys only
 * the ones that pass. Each calculation is checked for references leading outside this model and
 * for errors reported by the deploy validator. It is also checked for a duplicate unique name,
 * using a dictionary shared across the run. These checks run inside a thread web context. Passing
 * calculations are deployed together in one call and their names become DeployedCalculations,
 * while the rest become FailedDeployments with their messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Autofac.AttributeExtensions;

using Serilog;

using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.Cube;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    [InstancePerDependency]
    public class DeployUserReportingCalculationsJob
        : ObmeDor.Core.DomainModel.Processing.Jobs.Job,
          IDeployUserReportingCalculationsJob,
          IJob
    {
        private ICanDeployReportingCalculations canDeployReportingCalculations;
        private IDeployToCubeValidator deployToCubeValidator;
        private IAvailableReportingCalculations availableReportingCalculations;
        private IThreadWebContext webContext;
        private IModelResource modelResource;
        private IResourceReferenceProvider resourceReferenceProvider;
        private IResourceAncestryService resourceAncestryService;

        public DeployUserReportingCalculationsJob(
            ICanDeployReportingCalculations canDeployReportingCalculations,
            IDeployToCubeValidator deployToCubeValidator,
            IAvailableReportingCalculations availableReportingCalculations,
            IThreadWebContext webContext,
            IModelResource modelResource,
            IResourceReferenceProvider resourceReferenceProvider,
            IResourceAncestryService resourceAncestryService)
        {
            this.canDeployReportingCalculations = canDeployReportingCalculations;
            this.deployToCubeValidator = deployToCubeValidator;
            this.availableReportingCalculations = availableReportingCalculations;
            this.webContext = webContext;
            this.modelResource = modelResource;
            this.resourceReferenceProvider = resourceReferenceProvider;
            this.resourceAncestryService = resourceAncestryService;
            // Both result sequences start out empty, so readers see empty results rather than null
            // if the job never ran or stopped on the not-supported exception.
            DeployedCalculations = Enumerable.Empty<LocalizableString>();
            FailedDeployments = Enumerable.Empty<DeployReportingCalculationFailure>();

        }
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void PerformAction(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                logger.Debug("Deploying reporting calculations for Sub Resource");

                DeploySubResourceCalculations();

                logger.Debug("Deployed reporting calculations for Sub Resources in {ElapsedTime}", stopwatch.Elapsed);
            }
            catch (DeployToCubeNotSupportedException ex)
            {
                logger.Warning(
                    ex,
                    "Deploy reporting calculations not supported for this cube server. {KbArticle}",
                    GarmeFen.Core.HelpUrlGenerator.KnowledgeBase(ex.KbId));

                NotSupportedException = ex;
            }
        }

        private void DeploySubResourceCalculations()
        {
            var result = ValidateReportingCalculations();

            // Item2 holds the error messages from validation, and a calculation is deployable only
            // when that list is empty. Example: given A with no errors and B with one
            // invalid-reference error, only A is sent.
            var deployable = result
                .Where(e => e.Item2.None())
                .Select(e => e.Item1)
                .ToArray();

            // This is called even when nothing passed, in which case an empty list is deployed. It
            // runs before either result property is set, so a throw here leaves both properties at
            // their earlier values.
            this.canDeployReportingCalculations.DeployCalculationsToCube(deployable);

            this.DeployedCalculations = deployable
                .Select(c => c.Name)
                .ToArray();

            // Each failure keeps the calculation name together with all of its messages; a
            // non-empty list makes IsInError true.
            this.FailedDeployments = result
                .Where(e => e.Item2.Any())
                .Select(e => new DeployReportingCalculationFailure(e.Item1.Name, e.Item2))
                .ToArray();
        }

        private IReadOnlyList<(Pelvazo.Query.OlapResource, List<string>)> ValidateReportingCalculations()
        {
            // One case-insensitive dictionary is passed to every calculation's duplicate check in
            // this run, so names that differ only by case, such as Sales and SALES, share one key.
            var uniqueNames = new Dictionary<string, Pelvazo.Query.OlapResource>(StringComparer.InvariantCultureIgnoreCase);
            using (this.webContext.Context())
            {
                // Both ToList calls force the lazy validation to run now, inside the web context.
                // Returning a deferred query would run it after the context had been disposed.
                return this.availableReportingCalculations
                    .GetSubResourceCalculations()
                    .Select(c => (c, errors: this.ValidateCalculation(c, uniqueNames).ToList()))
                    .ToList();
            }
        }

        /// <summary>
        /// Errors from the three checks are concatenated in order; an empty result means the
        /// calculation can be deployed.
        /// </summary>
        private IEnumerable<string> ValidateCalculation(Pelvazo.Query.OlapResource resource, Dictionary<string, Pelvazo.Query.OlapResource> uniqueNames)
            => ValidateCalculationReferences(resource)
               .Concat(this.deployToCubeValidator.GetNonDeployableErrors(resource))
               .Concat(this.deployToCubeValidator.GetDuplicateUniqueNameError(resource, uniqueNames));

        private IEnumerable<string> ValidateCalculationReferences(Pelvazo.Query.OlapResource olapResource)
        {
            // Only direct (non-recursive) persisted references are checked, and references to the
            // model resource itself are skipped. Each remaining reference is refreshed from
            // persistence and passes when this model's id appears among its ancestry properties.
            // All stops at the first reference that fails and is true when there are no such
            // references, so a calculation with none gets no error.
            var hasInvalidReference = this.resourceReferenceProvider
                .GetPersistedReferences(olapResource, recursive: false)
                .Where(r => r.ResourceTypeName != nameof(ModelResource))
                .All(r =>
                {
                    r.RefreshFromPersistence();
                    return this.resourceAncestryService
                        .AncestryProperties(r.ResourceProperties)
                        .Any(p => p.Id == this.modelResource.Id);
                });

            // The flag is true when every checked reference stays within this model. An error is
            // therefore yielded only when it is false, and at most one message is produced per
            // calculation.
            if (!hasInvalidReference)
            {
                yield return ModelText.ReportingCalculations_InvalidReferencesError;
            }
        }

        protected override bool IsInError => this.FailedDeployments.Any() || NotSupportedException != null;

        public DeployToCubeNotSupportedException NotSupportedException { get; private set; }
        public IEnumerable<LocalizableString> DeployedCalculations { get; private set; }
        public IEnumerable<DeployReportingCalculationFailure> FailedDeployments { get; private set; }
    }
}
